/*
 * Year display: every frame, in the editor as well, copies year into the slider and shows it
 * rounded to a whole number, so other code only needs to set year.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class TimeRuler : MonoBehaviour {
    

    public static TimeRuler instance;

    Slider slider;

    Text yearText;
    [Range(1960, 2024)]
    public float year;

    void Awake() {
        instance = this;
        slider = GetComponent<Slider>();
        
        yearText = transform.FindChild("Cursor").FindChild("yearText").GetComponent<Text>();
    }

    void Update()
    {
        slider.value = year;
        yearText.text = System.Convert.ToInt32(year).ToString();
    }

    
}
