/*
 * Crop effect that moves itself up one level in the hierarchy on Awake and sets its position to x
 * 0, y -2 with the same z. Each frame it slides four lines outward, and Invoke destroys it after
 * two seconds.
 */
using UnityEngine;

public class CropEffect : MonoBehaviour {

    public Transform lineRL
    , lineRD
    , lineLR
    , lineLU;
    public float lineSpeed;

    private void Awake(){
        var t = transform;
        t.SetParent(t.parent.parent);
        t.position = Vector3.forward * t.position.z + Vector3.down * 2;
    }

	// Use this for initialization
	void Start(){
        Invoke("Remove", 2);
	}
	
	void Update() {
        var speed = lineSpeed * Time.unscaledDeltaTime;
        lineRL.position += Vector3.left * speed;
        lineRD.position += Vector3.down * speed;
        lineLR.position += Vector3.right * speed;
        lineLU.position += Vector3.up * speed;

        
	}

    void Remove(){
        Destroy(gameObject);
    }
}
