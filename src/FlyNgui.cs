/*
 * Maps press and release of a button onto PlayerRun, with ButtonType choosing the calls.
 * TimeButton, Fly and BlackMesa call a start method on press and an end method on release.
 */
using UnityEngine;

public class FlyNgui : MonoBehaviour {


    public enum ButtonTypes 
    { 
        Fly = 0,
        BlackMesa = 1,
        RocketFire = 2,
        TimeButton = 3
    }

	public PlayerRun PlayerScript;
	public ButtonTypes ButtonType;
    

	void OnPress( bool pressed ){

        // pressed is true on press and false on release. RocketFire acts only on release, so
        // holding that button does nothing until it is let go.
        if (pressed)
        {
            if (ButtonType == ButtonTypes.TimeButton)
            {
                PlayerScript.TimeStart();
            }

            if (ButtonType == ButtonTypes.Fly)
            {
                PlayerScript.FlyStart();
            }


            if (ButtonType == ButtonTypes.BlackMesa)
            {
                PlayerScript.SaugenStart();
            }
            
        }else{
            if (ButtonType == ButtonTypes.TimeButton)
            {
                PlayerScript.TimeEnd();
            }

            if (ButtonType == ButtonTypes.Fly)
            {
                PlayerScript.FlyEnd();
            }

            if (ButtonType == ButtonTypes.RocketFire)
            {
                PlayerScript.RocketFire();
            }

            if (ButtonType == ButtonTypes.BlackMesa)
            {
                PlayerScript.SaugenEnde();
            }
		}
	}
	

}
