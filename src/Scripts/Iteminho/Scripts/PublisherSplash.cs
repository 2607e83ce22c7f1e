/*
 * Runs a sequence of up to three splash images read from StreamingAssets, with a black overlay
 * fading between them. Meanwhile a scene named "splash" loads in the background with activation
 * held back. Update moves to the next image once the overlay is clear and the current image has
 * shown for over 4 s, or sooner after a key press. After the last available image it fades to
 * black, and GoToMenu lets the loaded scene activate.
 */
using UnityEngine;
using System.Collections;

public class PublisherSplash : MonoBehaviour {
	public SpriteFadeInOut Black;
	private bool Completed = false;
	private float Delay = 0f;
	public int SplashNow = 1;
	public Sprite Splash1;
	private string Splash1File;
	public Sprite Splash2;
	private string Splash2File;
	public Sprite Splash3;
	private string Splash3File;
	public SpriteRenderer SplashSprites;
	private AsyncOperation async;
	public bool PodeSair = false;
	public bool LoadingMain = true;

	void Start () {
		Splash1File 	= Application.streamingAssetsPath + "/splash1" + ".jpg";
		Splash2File 	= Application.streamingAssetsPath + "/splash2" + ".jpg";
		Splash3File 	= Application.streamingAssetsPath + "/splash3" + ".jpg";
		StartCoroutine ("LoadSplash1");
		StartCoroutine ("LoadSplash2");
		StartCoroutine ("LoadSplash3");

		Black.gameObject.SetActive(true);
		Black.FadeOut();
		LoadingMain = false;
		StartCoroutine(LoadSplash());
	}

	IEnumerator LoadSplash1(){
		if(Splash1File.Contains("://")){
			WWW www = new WWW(Splash1File);
			yield return www;
			if(www.texture){
				Splash1 = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f), 1.0f);
			}
			www.Dispose();
		}else{
			Texture2D _tex	 = new Texture2D(2, 2);
			if(System.IO.File.Exists(Splash1File)){
				_tex.LoadImage(System.IO.File.ReadAllBytes(Splash1File));
				Splash1	= Sprite.Create(_tex, new Rect(0, 0, _tex.width, _tex.height), new Vector2(0.5f, 0.5f), 1.0f);
			}
		}
		SplashSprites.sprite = Splash1;
	}

	IEnumerator LoadSplash2(){
		if(Splash2File.Contains("://")){
			WWW www = new WWW(Splash2File);
			yield return www;
			if(www.texture){
				Splash2 = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f), 1.0f);
			}
			www.Dispose();
		}else{
			Texture2D _tex	 = new Texture2D(2, 2);
			if(System.IO.File.Exists(Splash2File)){
				_tex.LoadImage(System.IO.File.ReadAllBytes(Splash2File));
				Splash2	= Sprite.Create(_tex, new Rect(0, 0, _tex.width, _tex.height), new Vector2(0.5f, 0.5f), 1.0f);
			}
		}
	}

	IEnumerator LoadSplash3(){
		if(Splash3File.Contains("://")){
			WWW www = new WWW(Splash3File);
			yield return www;
			if(www.texture){
				Splash3 = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f), 1.0f);
			}
			www.Dispose();
		}else{
			Texture2D _tex	 = new Texture2D(2, 2);
			if(System.IO.File.Exists(Splash3File)){
				_tex.LoadImage(System.IO.File.ReadAllBytes(Splash3File));
				Splash3	= Sprite.Create(_tex, new Rect(0, 0, _tex.width, _tex.height), new Vector2(0.5f, 0.5f), 1.0f);
			}
		}
	}
	// Update is called once per frame
	void Update () {
		Delay += Time.deltaTime;
		if(Delay > 4f && !Completed){
			// Advances only while the overlay is fully transparent, i.e. while the current image
			// is showing.
			if(Black._sprite.color.a == 0){
				Delay = 0f;
				SplashNow++;
				// A missing image ends the sequence. If Splash2 failed to load, SplashNow 2
				// matches neither branch and falls through to the finish, which skips image 3 too.
				if(SplashNow == 2 && Splash2){
					Black.FadeIn(ShowSplash2);
				}else if(SplashNow == 3 && Splash3){
					Black.FadeIn(ShowSplash3);
				}else{
					if(!LoadingMain){
						Completed = true;
						Black.FadeIn(GoToMenu);
					}else{
						// Rechecks about 0.5 s later, since Delay must pass 4 again.
						Delay = 3.5f;
					}
				}
			}
		}
		if(Input.anyKeyDown){
			// A key press after at least 1 s on screen sets Delay to 4, so the next frame's
			// increment passes the threshold.
			if(Black._sprite.color.a == 0 && Delay > 1f){
				Delay = 4f;
			}
		}
	}

	void ShowSplash3(){
		SplashSprites.sprite = Splash3;
		Black.FadeOut();
	}

	void ShowSplash2(){
		SplashSprites.sprite = Splash2;
		Black.FadeOut();
	}

	public void GoToMenu(){
		async.allowSceneActivation = true;
	}

	IEnumerator LoadSplash() {


		async = Application.LoadLevelAsync("splash");
		async.allowSceneActivation = false;
		yield return async;
		PodeSair = true;
	}
}
