/*
 * Moves a line back and forth between two transforms and flips it to face its direction of travel.
 */
using UnityEngine;
 

 
public class PauseScanline : MonoBehaviour
{
    public Transform ping_Line;
    public Transform pong_Line;
    public Transform linePositioner;
    public float lineSpeed = 5f;

    private float lastY;

    // Update is called once per frame
    void Update()
    {
        // PingPong divided by lineSpeed goes from 0 to 1 and back, one leg every lineSpeed
        // seconds; with lineSpeed 5, t is 0.5 at both 2.5 s and 7.5 s.
        linePositioner.transform.position = Vector3.Lerp(ping_Line.position, pong_Line.position, Mathf.PingPong(Time.time, lineSpeed) / lineSpeed);

        if (linePositioner.localPosition.y < lastY)
            linePositioner.localRotation = Quaternion.identity;
        else
            linePositioner.localRotation = Quaternion.Euler(0, 0, 180);

        lastY = linePositioner.localPosition.y;


    }
}
