using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public static class UserImage_Extension {

	public static IEnumerator LoadUserImage(string _url, Image _image)
	{
		WWW www = new WWW (_url);
		Debug.Log ("Loading image from url: " + _url);

		yield return www;
		Debug.Log ("FINAL TEST: " + www.texture.width);

		// Set _image sprite
		Sprite spr = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0, 0));
		_image.sprite = spr;
		// A white, fully opaque tint shows the sprite in its own colors, replacing any tint the
		// Image had before the download.
		_image.color = new Color32(255, 255, 255, 255);
	}

	public static IEnumerator LoadUserImage (string _url)
	{
		WWW www = new WWW (_url);
		Debug.Log ("Loading Sprite from url: " + _url);

		yield return www;

		Debug.Log ("Loading Sprite: " + www.text );

		// Set _body spriterenderer sprite 
		Sprite spr = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f));

		// The sprite has a centered pivot and goes to the CharacterMap component on the object
		// named "CharacterMap".
		GameObject.Find("CharacterMap").GetComponent<CharacterMap>().SetFacebookCharacter(spr);
	}

	public static IEnumerator LoadUserImage(string _url, Image _image, int width, int height)
	{
		WWW www = new WWW (_url);
		Debug.Log ("Loading image from url: " + _url);
		Debug.Log ("FINAL TEST Width: " + width);	

		// The rect starts at the texture's bottom-left corner and spans the given size. For
		// example, 50 by 50 on a 100 by 100 download uses only the lower-left quarter.
		yield return www;
		// Set _image sprite
		Sprite spr = Sprite.Create(www.texture, new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f));
		_image.sprite = spr;
	}

	public static IEnumerator LoadUserImage(string _url, SpriteRenderer _renderer)
	{
		WWW www = new WWW (_url);
		Debug.Log ("Loading image from url: " + _url);

		yield return www;
		Debug.Log ("FINAL TEST: " + www.texture.width);

		// Set _renderer sprite
		Sprite spr = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f));
		_renderer.sprite = spr;
		_renderer.color = new Color32(255, 255, 255, 255);
		// Moves the renderer to its parent's origin once the sprite is set.
		_renderer.transform.localPosition = Vector3.zero;
	}

	public static IEnumerator WWWToTexture2D(string url, Texture2D texture){

		Debug.Log ("Start to load texture at url:" + url);

		WWW www = new WWW(url);

		Debug.Log ("Loading Texture Ok");

		yield return www;

		Debug.Log ("Texture Ok");

		// Fills the caller's existing texture, which LoadImageIntoTexture resizes to the
		// downloaded image's dimensions.
		www.LoadImageIntoTexture(texture);
	}
}
