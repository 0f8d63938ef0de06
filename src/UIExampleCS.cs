/*
 * Shows LeanTween on a UI button and on its own object. Over one second it moves the button, logs
 * a value going from 1 to 0.5, raises this object one unit and fades the button's Image from red
 * to green. It then runs delayed move, rotate, scale and elastic rotate-back tweens on the button.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIExampleCS : MonoBehaviour {
    public RectTransform button;

    void Start () {
        Debug.Log("For better examples unzip the 4.6_Examples folder!");

        //cancel if the button is not assigned
        if (button==null){
            Debug.LogError("Button not assigned! Create a new button via Hierarchy->Create->UI->Button. Then assign it to the button variable");
            // Returning here skips every tween, since each one below uses the button.
            return;
        }
        // Simple position
        LeanTween.value(button.gameObject, button.anchoredPosition, new Vector2(200,100), 1f).setOnUpdate((Vector2 val) =>{
            button.anchoredPosition = val;
        });

        //Simple Volume
        LeanTween.value(gameObject, 1f, .5f, 1f).setOnUpdate((float volume) => {
            Debug.Log("volume:"+volume);
        });

        //Position the gameObject that this script is attached to, using a lambda expression
        LeanTween.value(gameObject, gameObject.transform.position, gameObject.transform.position + new Vector3(0,1f,0), 1f).setOnUpdate( (Vector3 val) =>{
            gameObject.transform.position = val;
        } );

        LeanTween.value(gameObject, Color.red, Color.green, 1f).setOnUpdate( (Color val) =>{
            // The Image is looked up again on every update, and the cast needs the button to carry
            // an Image.
            Image gui = (Image)button.gameObject.GetComponent(typeof(Image) );
            gui.color = val;
        } );

        // Each delay is one second more than the last, matching the one-second durations, so these
        // four tweens play in turn from one to five seconds.
        LeanTween.move(button, new Vector3(200,-100,0f), 1f).setDelay(1f);
        LeanTween.rotateAround(button, Vector3.forward, 90f, 1f).setDelay(2f);
        LeanTween.scale(button, button.localScale*2f, 1f).setDelay(3f);
        LeanTween.rotateAround(button, Vector3.forward, -90f, 1f).setDelay(4f).setEase(LeanTweenType.easeInOutElastic);//ease type shows how the animation occurs

    }
    
	
}
