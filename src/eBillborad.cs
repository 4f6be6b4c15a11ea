/*
 * Turns the object to face the main camera every frame, limited to the axes chosen by _type, and
 * can ease or snap it back to a fixed rest rotation of 180 degrees about Y. Awake caches the
 * camera and switches facing on. OnBillborad(false) stops facing and starts the eased return in
 * Update, OnBillborad(true) resumes facing, and ReSet snaps to the rest rotation and stops both.
 */
using UnityEngine;
public class eBillborad : MonoBehaviour
{
    public enum BillboradType
    {
        X,
        Y,
        Z,
        XY,
        YZ,
        XZ,
        XYZ,
    }
    public BillboradType _type = BillboradType.Y;
    bool isBillborad = false;
    bool isRestRot = false;
    Quaternion restRotation = Quaternion.identity;
    Transform cameraTransform;

    public void OnBillborad(bool enable)
    {
        isBillborad = enable;
        isRestRot = !enable;
        Debug.LogError("Enable:" + enable);
    }
    void Awake()
    {
        cameraTransform = Camera.main.transform;
        restRotation.eulerAngles = new Vector3(0f, 180f, 0f);
        isBillborad = true;
    }
    public void Start()
    {
        transform.LookAt(Camera.main.transform);
    }
    public void ReSet()
    {
        Debug.Log("ReSet");

        // This snaps at once, unlike the eased return started by OnBillborad(false).
        transform.eulerAngles = restRotation.eulerAngles;
        isBillborad = false;
        isRestRot = false;
    }
    void Update()
    {
        if (isRestRot)
        {

            // Closes about 8% of the gap per frame at 60 fps (5/60), then snaps once the angle
            // between the rotations is within 0.01 degrees.
            transform.localRotation = Quaternion.Slerp(transform.localRotation, restRotation, Time.deltaTime * 5f);

            if (Quaternion.Angle(transform.localRotation, restRotation) < 0.01f)
            {
                transform.localRotation = restRotation;
                isRestRot = false;
            }
        }
        if (!isBillborad)
        {
            return;
        }
        transform.LookAt(cameraTransform.position);
        Quaternion temp = transform.localRotation;
        // LookAt sets the full rotation, and the switch then zeroes quaternion components to keep
        // only the chosen axes. For Y, (x, y, z, w) becomes (0, y, 0, w), a turn about the local Y
        // axis only, while XYZ keeps the full look-at.
        switch (_type)
        {
            case BillboradType.X:
                {
                    temp.y = 0;
                    temp.z = 0;
                }
                break;
            case BillboradType.Y:
                {
                    temp.x = 0;
                    temp.z = 0;
                }
                break;
            case BillboradType.Z:
                {
                    temp.x = 0;
                    temp.y = 0;
                }
                break;
            case BillboradType.XY:
                {
                    temp.z = 0;
                }
                break;
            case BillboradType.YZ:
                {
                    temp.x = 0;
                }
                break;
            case BillboradType.XZ:
                {
                    temp.y = 0;
                }
                break;
            case BillboradType.XYZ:
                {
                }
                break;

        }
        transform.localRotation = temp;
        Debug.Log("Billborad");
    }
}
