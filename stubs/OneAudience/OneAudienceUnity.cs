// Stand-in for the OneAudience SDK component: prints the app key it is initialised with.
using System;

public class OneAudienceUnity : UnityEngine.MonoBehaviour
{
    public void init(string appKey)
    {
        Console.WriteLine("OneAudience: init " + appKey);
    }
}
