/*
 * On a collision with an object on layer 0, flashes this object red under a self-illuminated
 * shader twice. It then shows the game-over screen through the UIController found at start.
 */
using UnityEngine;
using System.Collections;

public class GameFail : MonoBehaviour {
    public UIController ui;
    Renderer rend;
    // Use this for initialization
    void Start () {
        ui = FindObjectOfType (typeof(UIController)) as UIController;
        rend = GetComponent<Renderer> ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Each step lasts 0.2 seconds and the mobile diffuse shader is restored between flashes, so
    /// game over is requested about 0.8 seconds after the hit. Reading rend.material gives this
    /// renderer its own material copy.
    /// </summary>
    IEnumerator ChangeShader()
    {
        rend.material.shader = Shader.Find("Legacy Shaders/Self-Illumin/Diffuse");
        rend.material.color = Color.red;
        yield return new WaitForSeconds(0.2f);
        rend.material.shader = Shader.Find("Mobile/Diffuse");
        yield return new WaitForSeconds(0.2f);
        rend.material.shader = Shader.Find("Legacy Shaders/Self-Illumin/Diffuse");
        rend.material.color = Color.red;
        yield return new WaitForSeconds(0.2f);
        rend.material.shader = Shader.Find("Mobile/Diffuse");
        yield return new WaitForSeconds(0.2f);
        ui.showGameOver();
        yield return new WaitForSeconds(2f);
        
    }



    


    void OnCollisionEnter (Collision c) {
        print ("CollisionWith: " + c.gameObject.layer);
        // Layer 0 is Unity's Default layer, and each such collision starts its own run of the
        // sequence.
        if (c.gameObject.layer == 0) {


            StartCoroutine(ChangeShader());

           
        }
	}
}
