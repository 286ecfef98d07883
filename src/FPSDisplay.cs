/*
 * Shows the frame rate on the required Text component: a coroutine started in Start loops forever,
 * counting frames over each frequency-second window and dividing by the elapsed real time.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class FPSDisplay : MonoBehaviour {

    public float frequency = 0.5f;

     public int FramesPerSec {
         get;
         protected set;
     }

     void Start() {
         StartCoroutine(FPS());
     }

     private IEnumerator FPS() {
         for(;;){
             // Capture frame-per-second
             int lastFrameCount = Time.frameCount;
             float lastTime = Time.realtimeSinceStartup;
             yield return new WaitForSeconds(frequency);
             float timeSpan = Time.realtimeSinceStartup - lastTime;
             // Example: 31 frames in 0.52 s gives 59.6, rounded to 60 fps.
             int frameCount = Time.frameCount - lastFrameCount;

             // Display it
             FramesPerSec = Mathf.RoundToInt (frameCount / timeSpan);
             gameObject.GetComponent<Text>().text = FramesPerSec.ToString () + " fps";
         }
     }
}
