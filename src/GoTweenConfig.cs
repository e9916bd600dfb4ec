using UnityEngine;


/// <summary>
/// Chainable tween settings: the material colour to reach and the ease to reach it with.
/// </summary>
public class GoTweenConfig
{
	internal Color colorEndValue;
	internal string colorPropertyName;
	internal bool colorIsRelative;
	internal GoEaseType easeType = GoEaseType.Linear;


	public GoTweenConfig materialColor( Color endValue, string propertyName = "_Color", bool isRelative = false )
	{
		colorEndValue = endValue;
		colorPropertyName = propertyName;
		colorIsRelative = isRelative;
		return this;
	}


	public GoTweenConfig setEaseType( GoEaseType easeType )
	{
		this.easeType = easeType;
		return this;
	}
}
