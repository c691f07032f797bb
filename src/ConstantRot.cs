/*
 * Spins its GameObject every frame while CanRotate is true, in one of two modes chosen by rType:
 * rewriting localEulerAngles from three accumulated angle fields, or calling Transform.Rotate
 * about one local axis picked by rForce. CanRotate just reads and writes the flag that Update
 * checks.
 */
using UnityEngine;

public class ConstantRot : MonoBehaviour
{
    public enum rotType
    {
        localEulerAngles,
        rotate,
    }
    public enum rotateForce
    {
        forward,
        right,
        up,
    }
    public rotType rType;
    public rotateForce rForce;
    public bool lockX;
    public bool lockY;
    public bool lockZ;
    /// <summary>
    /// Starting angles in degrees. The first localEulerAngles frame overwrites the transform with
    /// them, and each unlocked one then falls without bound: speed 1 and deltaTime 0.02 take 30 to
    /// 29.98.
    /// </summary>
    public float rotX = 30f;
    public float rotY = 30f;
    public float rotZ = 30f;
    public float rotateSpeed = 1.0f;

    bool _CanRotate = true;
	
	// Update is called once per frame
	void Update () {

        if(this._CanRotate && this.rType == rotType.localEulerAngles)
        {
            if (lockX)
            {
                // A locked axis copies the transform's current angle back, so whatever else sets
                // that axis is kept rather than overwritten.
                rotX = this.transform.localEulerAngles.x;
            }
            else
            {
                rotX -= this.rotateSpeed * Time.deltaTime;
            }
            if (lockY)
            {
                rotY = this.transform.localEulerAngles.y;
            }
            else
            {
                rotY -= this.rotateSpeed * Time.deltaTime;
            }
            if (lockZ)
            {
                rotZ = this.transform.localEulerAngles.z;
            }
            else
            {
                rotZ -= this.rotateSpeed * Time.deltaTime;
            }
            this.transform.localEulerAngles = new Vector3(rotX, rotY, rotZ);
            
        }
        else if(this._CanRotate && rType == rotType.rotate)
        {
            if(rForce == rotateForce.forward)
            {
                // Rotate turns in local space by rotateSpeed degrees per second in the positive
                // direction, the opposite sign to the decrement above. rForce holds one value, so
                // only one branch runs.
                transform.Rotate(Vector3.forward * Time.deltaTime * rotateSpeed);
            }
            if (rForce == rotateForce.right)
            {
                transform.Rotate(Vector3.right * Time.deltaTime * rotateSpeed);
            }
            if (rForce == rotateForce.up)
            {
                transform.Rotate(Vector3.up * Time.deltaTime * rotateSpeed);
            }
        }
	
	}

    public bool CanRotate
    {
        get
        {
            return this._CanRotate;
        }
        set
        {
            this._CanRotate = value;
        }
    }
}
