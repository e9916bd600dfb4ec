using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Runs the tweens: created on the first Go.to call on a kept "GoKit" object, its Update advances
/// every tween by Time.deltaTime and drops the completed ones.
/// </summary>
public class Go : MonoBehaviour
{
	static Go _instance;
	List<AbstractGoTween> _tweens = new List<AbstractGoTween>();


	static Go instance
	{
		get
		{
			if( !_instance )
			{
				_instance = new GameObject( "GoKit" ).AddComponent<Go>();
				DontDestroyOnLoad( _instance.gameObject );
			}
			return _instance;
		}
	}


	public static GoTween to( object target, float duration, GoTweenConfig config )
	{
		GoTween tween = new GoTween( target, duration, config );
		instance._tweens.Add( tween );
		return tween;
	}


	void Update()
	{
		// A copy, so complete handlers may start new tweens.
		foreach( AbstractGoTween tween in _tweens.ToArray() )
		{
			if( tween.update( Time.deltaTime ) )
				_tweens.Remove( tween );
		}
	}
}
