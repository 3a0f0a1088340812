/*
 * Holds a texture array and a renderer set in the Inspector and has no behaviour.
 */
using UnityEngine;

public class Gem : MonoBehaviour     {


    public Texture[] Textures;
    public Renderer MyMaterial;

   


}
