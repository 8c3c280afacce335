/*
 * Passes the serialized app key to the sibling OneAudienceUnity component at Start, logging if
 * none exists.
 */
using UnityEngine;

public class OneAudienceManager : MonoBehaviour
{
	[SerializeField]
	private string appKey;

	private void Start()
	{
		if (GetComponent<OneAudienceUnity>())
		{
			GetComponent<OneAudienceUnity>().init(appKey);
		}
		else
		{
			Debug.Log("OneAudienceUnity Component not attached to Gameobject");
		}
	}
}
