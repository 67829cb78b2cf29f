using UnityEngine;

public class communityButtonScript : MonoBehaviour
{
	public GUISkin style;
	public Texture image;
	
	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{	
	}
	
	/// <summary>
	/// Rect is in screen pixels from the top-left corner. The label style draws the image without a
	/// button background.
	/// </summary>
	void OnGUI() 
	{
		if (GUI.Button(new Rect(10,10,50,50), image, style.label))
		{
		}
	}
}
