using UnityEngine;
using System.Collections.Generic;
using System.Globalization;


/// <summary>
/// The toolkit manager on the "UICamera" object: holds the material and the atlas frames, keeps
/// itself across scene loads and hit-tests its buttons with the touches that begin each frame.
/// </summary>
public class UIToolkit : MonoBehaviour
{
	public static UIToolkit instance;
	public Material material;
	Dictionary<string, UITextureInfo> _textureDetails = new Dictionary<string, UITextureInfo>();
	internal List<ITouchable> _touchableSprites = new List<ITouchable>();


	void Awake()
	{
		instance = this;
		DontDestroyOnLoad( gameObject );
		material = new Material();

		// One frame a line: name x y width height (pixels); lines starting with # are comments.
		TextAsset atlas = Resources.Load( "UIToolkit" ) as TextAsset;
		foreach( string line in atlas.text.Split( '\n' ) )
		{
			string[] f = line.Trim().Split( new char[] { ' ', '\t' }, System.StringSplitOptions.RemoveEmptyEntries );
			if( f.Length < 5 || f[0].StartsWith( "#" ) )
				continue;

			UITextureInfo info = new UITextureInfo();
			info.frame = new Rect( parse( f[1] ), parse( f[2] ), parse( f[3] ), parse( f[4] ) );
			info.sourceSize = new Vector2( info.frame.width, info.frame.height );
			_textureDetails[f[0]] = info;
		}
	}


	static float parse( string s )
	{
		return float.Parse( s, CultureInfo.InvariantCulture );
	}


	public UITextureInfo textureInfoForFilename( string filename )
	{
		return _textureDetails[filename];
	}


	void Update()
	{
		foreach( Touch touch in Input.touches )
		{
			if( touch.phase != TouchPhase.Began )
				continue;

			// Touches run up from the bottom of the screen, toolkit frames down from the top.
			Vector2 touchPos = new Vector2( touch.position.x, Screen.height - touch.position.y );
			foreach( ITouchable touchable in _touchableSprites.ToArray() )
			{
				if( !touchable.hidden && touchable.hitTest( touchPos ) )
					touchable.onTouchBegan( touch, touchPos );
			}
		}
	}
}
