using UnityEngine;

public class GetCar : MonoBehaviour {

    public GameObject Car;
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Car must be assigned. Only its active state changes, not its position.
    /// </summary>
    public void ActivateCar()
    {

        Car.SetActive(true);
    }

    public void DeActivateCar()
    {
        Car.SetActive(false);
    }
}
