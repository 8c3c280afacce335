/*
 * Swaps the map character between a plain object and a Facebook-styled one. SetFacebookCharacter
 * shows the Facebook object and puts the sprite on its child "Image". SetBasicCharacter flips the
 * two active states back.
 */
using UnityEngine;
using Facebook.Unity;

public class CharacterMap : MonoBehaviour
{
    public GameObject basicCharacter;
    public GameObject facebookCharacterObj;

	// Use this for initialization
	void Start () 
    {
        if (FB.IsLoggedIn)
        {

        }	
	}

    public void SetFacebookCharacter(Sprite sprite)
    {
        basicCharacter.SetActive(false);
        facebookCharacterObj.SetActive(true);

        // Find returns null when no child has that name, so these lines throw if "Frame" or
        // "Image" is missing.
        facebookCharacterObj.transform.Find("Frame").gameObject.SetActive(true);
        facebookCharacterObj.transform.Find("Image").gameObject.SetActive(true);
        facebookCharacterObj.transform.Find("Image").GetComponent<SpriteRenderer>().sprite = sprite;
    }

    public void SetBasicCharacter()
    {
        basicCharacter.SetActive(true);
        facebookCharacterObj.SetActive(false);
    }
}
