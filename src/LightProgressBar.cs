using UnityEngine;
using UnityEngine.UI;

public class LightProgressBar : MonoBehaviour
{
    Slider progressbar;

    // Start is called before the first frame update
    void Start()
    {
        progressbar = gameObject.GetComponent<Slider>();
    }
    
    // Update is called once per frame
    void Update()
    {
        // A factor of 50 makes the slider reach the value in a few frames; at 60 fps the step is
        // about 0.83.
        progressbar.value = Mathf.Lerp(progressbar.value, GameManager.gm.gameData.PacPower, Time.deltaTime * 50f);
    }
}
