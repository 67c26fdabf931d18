/*
 * Blinks a sprite between two names on a fixed real-time period.
 */
using UnityEngine;

public class UIClickDown:MonoBehaviour{

    public float timeGap;
    public UISprite click;


    void Start()
    {
    }

	// Update is called once per frame
	void Update () {
        if(enabled)
        {
            // Counts whole timeGap periods of unscaled time, so timeGap must be above zero. For
            // example, with timeGap 0.5 at about 1.2 s the count is 2, which is even, so
            // touch_down shows.
            int nValue = (int)((Time.realtimeSinceStartup - Time.deltaTime) / timeGap);
            if (nValue % 2 == 0)
            {
                if (click.spriteName != "touch_down")
                    click.spriteName = "touch_down";
            }
            else
            {
                if (click.spriteName != "touch")
                    click.spriteName = "touch";
            }
        }
	}
}
