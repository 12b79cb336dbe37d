/*
 * Draws a full-screen splash through `OnGUI`: a background filled with `backgroundColour`, and
 * over it the image whose aspect best matches the screen, scaled to fit and centred. Each new
 * instance destroys the previous one, and the object survives scene loads until
 * `DestroySplashScreen` is called.
 */
using UnityEngine;

public class SplashScreen : MonoBehaviour
{
	public static SplashScreen Instance = null;
	
	public Color backgroundColour = Color.black;
	public Texture2D[] splashImages;
	private Texture2D splashImage;
	private Texture2D backgroundTexture;
	private Rect displayRect;
	private float _lastWidth;
	private float _lastHeight;

	void Awake()
	{
		if ( Instance != null )
		{
			Instance.DestroySplashScreen();
		}
		
		Instance = this;
		DontDestroyOnLoad(gameObject);

		if (splashImages.Length > 0)
		{
			float aspect = (float)Screen.width / Screen.height;
			splashImage = splashImages[0];
			if (splashImages.Length > 1)
			{
				float diff = 0;
				// Compares the current pick with each candidate. Example: a 16:9 screen (1.778)
				// with a 4:3 pick (diff 0.444) switches to a 16:10 image (1.6, diff 0.178). The
				// search stops once the pick is within 0.01.
				for (int i = 1; i < splashImages.Length; i++)
				{
					if ( splashImages[i] == null )
						continue;

					float baseAspect = ((float)splashImage.width / splashImage.height);
					float compareAspect = ((float)splashImages[i].width / splashImages[i].height);
					
					diff = Mathf.Abs( baseAspect - aspect );
					// I'm arbitrarily stopping the search when the diff is so close.
					if ( diff <= 0.01f )
						break;
					
					float compDiff = Mathf.Abs( compareAspect - aspect );
					if ( diff > compDiff )
						splashImage = splashImages[i];
				}
			}
		}
		// save memory
		splashImages = null;

		// A single pixel stretched over the whole screen gives the solid background.
		backgroundTexture = new Texture2D (1,1);
		backgroundTexture.SetPixel (0, 0, backgroundColour);
		backgroundTexture.Apply ();
		
		displayRect = new Rect(0, 0, 0, 0);
		
		if (splashImage != null)
		{
			calculateDisplayRect();
		}
	}
	
	void OnDestroy()
	{
		if (Instance == this)
			Instance = null;
		// This texture is created in `Awake`, so it is destroyed here with the component.
		Destroy(backgroundTexture);
	}
	
	public void DestroySplashScreen()
	{
		Destroy (gameObject);
		
	}
	
	void calculateDisplayRect()
	{
		float aspect = ((float)splashImage.width/splashImage.height);
		float screenAspect = (float)Screen.width/Screen.height;
		
		// if the image is wider than the screen.
		if(screenAspect > aspect)
		{
			// Screen wider than the image: fit the height. Example: 1920x1080 with a 4:3 image
			// gives 1440x1080 at x 240, y 0.
			displayRect.height = Screen.height;
			displayRect.width = displayRect.height*aspect;
		}
		else
		{
			displayRect.width = Screen.width;
			displayRect.height = displayRect.width / aspect;
		}
		displayRect.x = (Screen.width - displayRect.width)/2;
		displayRect.y = (Screen.height - displayRect.height)/2;

		// The size is stored so that `OnGUI` recomputes the rectangle when the resolution changes.
		_lastWidth = Screen.width;
		_lastHeight = Screen.height;
	}
	
	void OnGUI()
	{
		GUI.DrawTexture( new Rect(0, 0, Screen.width, Screen.height), backgroundTexture);
		
		if (splashImage!=null)
		{
			if (Screen.width != _lastWidth || Screen.height != _lastHeight)
				calculateDisplayRect();
			
			GUI.DrawTexture(displayRect, splashImage);
		}
	}
}
