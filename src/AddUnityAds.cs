using UnityEngine;
using UnityEngine.Advertisements;

public class AddUnityAds : MonoBehaviour
{
    public GameObject loadScreen;
    public GameObject loadScreenWeb;
    public int AdsCount;
    static bool adsCreated = false;
    public bool adsReady; // mira si el ads esta listo para activarlo

    void Awake()
    {
        if (Advertisement.isSupported)
        {
            Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID"); // id de la tienda unity ads game
        }
        else
        {
            Debug.Log("Platform not supported");
        }

        
        if (!adsCreated)
        {
            DontDestroyOnLoad(gameObject);
            adsCreated = true;
        }
        else
        {
            Destroy(gameObject); // evita que carguen 2 veces el ads
        }

        // playAds runs two seconds after Awake. A second copy is destroyed at the end of this
        // frame, so its own call never fires.
        Invoke("playAds",2f);
    }

    //esta es la funcion que activa el ads 
    public void playAds()
    {
        AdsCount = 0;
        var options = new ShowOptions();
        // Every result, including skipped or failed, shows the load screen and loads the level.
        options.resultCallback = result =>
        {
            Debug.Log(result.ToString());
            loadScreen.SetActive(true); // activa screen para pantalla de carga en web y Android

             Application.LoadLevel("MinimalLevel");
            
            // Clearing the flag lets the next AddUnityAds to wake keep itself and not destroy
            // itself.
            adsCreated = false;
            
        };
        Advertisement.Show(null, options);
        
    }

    public void Count()
    {
        AdsCount++;
    }
}
