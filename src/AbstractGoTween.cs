using UnityEngine;
using System;


/// <summary>
/// Base of every tween: elapsed time, state and the complete handler, which runs once.
/// </summary>
public abstract class AbstractGoTween
{
	public GoTweenState state { get; protected set; }
	public float duration { get; protected set; }
	protected float totalElapsedTime;
	protected Action<AbstractGoTween> _onComplete;


	public void setOnCompleteHandler( Action<AbstractGoTween> onComplete )
	{
		_onComplete = onComplete;
	}


	/// <summary>
	/// Advances by deltaTime and returns true once the tween is complete.
	/// </summary>
	public bool update( float deltaTime )
	{
		if( state == GoTweenState.Complete )
			return true;

		// Within a hair of the end counts as the end, so 120 frames of 1/60 s make 2 s.
		totalElapsedTime += deltaTime;
		if( totalElapsedTime > duration - 0.0001f )
			totalElapsedTime = duration;
		tweenTo( duration > 0f ? totalElapsedTime / duration : 1f );

		if( totalElapsedTime < duration )
			return false;

		state = GoTweenState.Complete;
		if( _onComplete != null )
			_onComplete( this );
		return true;
	}


	protected abstract void tweenTo( float progress );
}


/// <summary>
/// Tweens a material colour property from its value at creation to the config's end colour.
/// </summary>
public class GoTween : AbstractGoTween
{
	public object target { get; private set; }
	GoTweenConfig _config;
	Color _startValue;
	Color _endValue;


	public GoTween( object target, float duration, GoTweenConfig config )
	{
		this.target = target;
		this.duration = duration;
		_config = config;

		Material material = target as Material;
		_startValue = material.GetColor( config.colorPropertyName );
		_endValue = config.colorEndValue;
		if( config.colorIsRelative )
			_endValue = new Color( _startValue.r + _endValue.r, _startValue.g + _endValue.g, _startValue.b + _endValue.b, _startValue.a + _endValue.a );
	}


	protected override void tweenTo( float progress )
	{
		float t = _config.easeType == GoEaseType.SineOut ? Mathf.Sin( progress * Mathf.PI * 0.5f ) : progress;
		Color c = new Color( _startValue.r + ( _endValue.r - _startValue.r ) * t,
			_startValue.g + ( _endValue.g - _startValue.g ) * t,
			_startValue.b + ( _endValue.b - _startValue.b ) * t,
			_startValue.a + ( _endValue.a - _startValue.a ) * t );
		( target as Material ).SetColor( _config.colorPropertyName, c );
	}
}
