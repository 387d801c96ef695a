/*
 * Ping-pongs the material color of each target between initColor and endColor. Each frame adds
 * (endColor - initColor) × speed × deltaTime. When alpha passes either end, the color is clamped
 * to that end and speed flips sign, reversing the direction.
 */
using UnityEngine;

//Changes alpha of material from ColorInit to ColorEnd
public class ChangeAlpha : MonoBehaviour
{
    public float speed;
    public Color initColor, endColor;
    public GameObject[] target;

    private bool running = true;
    void OnEnable()
    {
        foreach (GameObject go in target)
        {
            go.GetComponent<Renderer>().material.color = initColor;
        }
    }

    public void StopRun()
    {
        // Toggles rather than only stops, so a second call resumes. Either way, colors reset to
        // initColor.
        running = !running;
        foreach (GameObject go in target)
        {
            go.GetComponent<Renderer>().material.color = initColor;
        }
    }

    void Update()
    {
        if (running)
        {
            foreach (GameObject go in target)
            {
                Color setter = go.GetComponent<Renderer>().material.color + (endColor - initColor) * speed * Time.deltaTime;
                if (setter.a > endColor.a)
                {
                    setter = endColor;
                    speed = -speed;
                }
                if (setter.a < initColor.a)
                {
                    setter = initColor;
                    speed = -speed;
                }
                go.GetComponent<Renderer>().material.color = setter;
            }
        }
    }
}
