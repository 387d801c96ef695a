using UnityEngine;

public class ChangeColorWhenPressed : MonoBehaviour
{	

public Material changeColorMaterial;//material used to change color

public GameObject objectChangeColor;// objet to changes color

public Color init, pressed;// 2 colors stored before changing

private float curTimeChange;//timer
private float timeChange = 0.2f;//how long should it's color to be pressed version, eg how long should it stay pressed

void OnEnable()
{
}

public void PressedButton()
{
    changeToPressed();
}

public void changeToPressed()
{
    // Restarts the timer, so repeated presses extend the pressed look to timeChange after the last
    // press.
    curTimeChange = timeChange;
    // The material is reassigned before setting colour so the change applies to
    // changeColorMaterial, not the previous one.
    objectChangeColor.GetComponent<Renderer>().material = changeColorMaterial;
    objectChangeColor.GetComponent<Renderer>().material.color = pressed;
}

public void changeToInit()
{
    curTimeChange = 0;
    objectChangeColor.GetComponent<Renderer>().material = changeColorMaterial;
    objectChangeColor.GetComponent<Renderer>().material.color = init;
}
	
	// Update is called once per frame
	void Update ()
    {
        if (curTimeChange > 0)
        {
            curTimeChange -= Time.deltaTime;
            if (curTimeChange <= 0)
            {
                changeToInit();
            }
        }
	}
}
