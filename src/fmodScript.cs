using FMOD.Studio;
using FMODUnity;
using UnityEngine;

public class fmodScript : MonoBehaviour
{


    [EventRef] public string rain;
    public ParameterInstance rainIntensity;

    [EventRef] public string footstep;


    // Start is called before the first frame update
    void Start()
    {

        // These instances are created but no handle is kept and none is started.
        RuntimeManager.CreateInstance(rain);

        RuntimeManager.CreateInstance(rain);

        RuntimeManager.CreateInstance(footstep);



    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
