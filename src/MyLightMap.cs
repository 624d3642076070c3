/*
 * Switches the scene between three baked lighting sets, numbered 0 for day, 1 for noon and 2 for
 * night, each made of lightmap textures, a reflection probe cubemap and a skybox material. Awake
 * loads the cubemaps, skyboxes and the Database reference, allocates the lightmap arrays, and then
 * applies the set the Database reports. After that, Update lets the N, D and B keys switch sets.
 * setLight depends on initializeLights having run, because it writes into the preallocated arrays
 * and uses the probe.
 */
using UnityEngine;

public class MyLightMap : MonoBehaviour {

   private LightmapData[] daylightmap;
   private LightmapData[] nightlightmap;
   private LightmapData[] noonlightmap;
   private Cubemap r_day;
   private Cubemap r_noon;
   private Cubemap r_night;
   private ReflectionProbe probe;
   private Material day;
   private Material noon;
   private Material night;
   private GameObject localcar; 
   private Database dataLight;
   private void Awake()
    {
        // Must come before setLight, because it fills probe, dataLight and the three arrays that
        // setLight indexes.
        initializeLights();
        setLight(dataLight.getLightData());
    }
	void Update () {
        // GetKey is true on every frame the key is held, so the chosen set is reloaded and
        // reapplied on each of those frames.
        if (Input.GetKey(KeyCode.N))
        {
            setLight(2);
        }
        if (Input.GetKey(KeyCode.D))
        {
            setLight(0);
        }
        if (Input.GetKey(KeyCode.B))
        {
            setLight(1);
        }
	}
    void initializeLights()
    {
        probe = GetComponentInChildren<ReflectionProbe>();
        r_night = Resources.Load("Lightmaps/Night/ReflectionProbe-1") as Cubemap;
        r_day = Resources.Load("Lightmaps/Day/ReflectionProbe-1") as Cubemap;
        r_noon = Resources.Load("Lightmaps/Noon/ReflectionProbe-1") as Cubemap;
        night = Resources.Load("Lightmaps/Skybox/sky02") as Material;
        noon = Resources.Load("Lightmaps/Skybox/sky03") as Material;
        day = Resources.Load("Lightmaps/SkyBox/sky08") as Material;
        dataLight = GameObject.FindGameObjectWithTag("database").GetComponent<Database>();
        // Each array is fixed at 33 entries, so setLight loads only Lightmap-0 through Lightmap-32
        // for a set.
        noonlightmap = new LightmapData[33];
        for (int i = 0; i < noonlightmap.Length; i++)
        {
            noonlightmap[i] = new LightmapData();
        }
        nightlightmap = new LightmapData[33];
        for (int i=0;i< nightlightmap.Length; i++)
        {
            nightlightmap[i] = new LightmapData();
        }
        daylightmap = new LightmapData[33];
        for (int i = 0; i < daylightmap.Length; i++)
        {
            daylightmap[i] = new LightmapData();
        }
    }
    
    public void setLight(short num)
    {
        // Values other than 0, 1 and 2 match no case and leave the current lighting as it is.
        switch (num)
        {
            case 0:
                for (int i = 0; i < daylightmap.Length; i++)
                {
                    // The path comes from the slot index: i = 5 gives
                    // Lightmaps/Day/Lightmap-5_comp_light. A missing asset, or one that is not a
                    // Texture2D, leaves that slot's colour null.
                    daylightmap[i].lightmapColor = Resources.Load("Lightmaps/Day/Lightmap-" + i + "_comp_light") as Texture2D;
                }
                LightmapSettings.lightmaps = daylightmap;
                probe.customBakedTexture = r_day;
                RenderSettings.skybox = day;
                break;
            case 1:
                for (int i = 0; i < noonlightmap.Length; i++)
                {
                    noonlightmap[i].lightmapColor = Resources.Load("Lightmaps/Noon/Lightmap-" + i + "_comp_light") as Texture2D;
                }
                LightmapSettings.lightmaps = noonlightmap;
                probe.customBakedTexture = r_noon;
                RenderSettings.skybox = noon;
                break;
            case 2:
                for (int i = 0; i < nightlightmap.Length; i++)
                {
                    nightlightmap[i].lightmapColor = Resources.Load("Lightmaps/Night/Lightmap-" + i + "_comp_light") as Texture2D;
                }
                LightmapSettings.lightmaps = nightlightmap;
                probe.customBakedTexture = r_night;
                RenderSettings.skybox = night;
                break;

        }
    }
}
