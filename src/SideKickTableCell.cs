/*
 * Fills an inherited table cell with a sidekick row's localized name and description, level, skill
 * cooldown, picture and grade badge, after the base setup stores the index.
 */
using UnityEngine;
using GoogleFu;

public class SideKickTableCell : CharacterTableCell
{
    public void SetupCell(int idx, SideKickStatsRow data)
    {
        base.SetupCell(idx);

        lb_name.text = Localization.Get(data._NAME);
        spn_level.SetNumber(data._LEVEL);
        lb_time.text = data._SKILLCD.ToString();
        lb_desc.text = Localization.Get(data._DESCRIPTION);

        sp_pic.spriteName = data._SKIN;
        sp_grade.spriteName = GetGradeSpriteName(data._GRADE);
    }
}
