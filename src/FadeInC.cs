/*
 * Draws a full-screen texture in every OnGUI pass, tinted by ColorNew with an alpha that moves
 * toward 0 or 1 in the direction of fadeDir. fadeIn and fadeOut only set that direction, and OnGUI
 * does the stepping.
 */
using UnityEngine;

    public class FadeInC : MonoBehaviour
    {

        public Texture2D fadeOutTexture;
        public Color ColorNew;
        public float fadeSpeed = 0.3f;       
        public int drawDepth = -1000;       
        public float alpha = 1.0f;           
        public float fadeDir = -1f;     

        void OnGUI()
        {

            // With fadeSpeed 0.3 and deltaTime 0.02, fadeDir -1 lowers alpha by 0.006 per call, so
            // a full fade from 1 to 0 takes about 3.3 seconds. OnGUI can run more than once per
            // frame, and each call adds another step.
            alpha += fadeDir * fadeSpeed * Time.deltaTime;
            alpha = Mathf.Clamp01(alpha);   

            ColorNew.a = alpha;
            GUI.color = ColorNew;      

            GUI.depth = drawDepth;                                                                //make the black texture render on top (drawn last)
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadeOutTexture);



        }
        public void fadeIn()
        {           
            alpha = 1.0f;
            fadeDir = -1f;       
        }

        public void fadeOut()
        {           
            fadeDir = 1f;
        }

        void Start()
        {
        }


        void OnEnable()
        {           
            alpha = 1.0f;
            fadeIn();

        }
    }
