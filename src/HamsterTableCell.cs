using UnityEngine;
using GoogleFu;

/// <summary>
/// A hamster's cell in the hamster list (GamePopup.HamsterPopup), as SideKickTableCell is a
/// sidekick's: the time shown is the hamster's life time.
/// </summary>
public class HamsterTableCell : CharacterTableCell
{
    public void SetupCell(int idx, HamsterStatsRow data)
    {
        base.SetupCell(idx);

        lb_name.text = Localization.Get(data._NAME);
        spn_level.SetNumber(data._LEVEL);
        lb_time.text = data._TIMELIFE.ToString();
        lb_desc.text = Localization.Get(data._DESCRIPTION);

        sp_pic.spriteName = data._SKIN;
        sp_grade.spriteName = GetGradeSpriteName(data._GRADE);
    }
}
