/*
 * Static handle that lets other scripts show or hide a footer bar object.
 */
using UnityEngine;

public class FooterBarController : MonoBehaviour
{
    public static FooterBarController instance;

    public GameObject footerBar;

    void Awake()
    {
        // A later Awake replaces any earlier instance.
        instance = this;
    }
    
    public void DisableFooterBar()
    {
        Debug.Log("Update Footer Bar Controller");
        footerBar.SetActive(false);
    }

    public void EnableFooterBar()
    {
        Debug.Log("Update Footer Bar Controller");
        footerBar.SetActive(true);
    }
}
