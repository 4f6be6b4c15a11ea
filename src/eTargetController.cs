/*
 * Keeps which manipulation mode is selected for a target (move, rotate or scale) and the two
 * transforms it acts on. InitController binds the position and rotation transforms and resets
 * them, the OnSet…State methods select one mode at a time, OnSetRestState undoes only the current
 * mode's change, and GetControllerState reports the mode as 0, 1 or 2 for the UI. Start makes
 * rotate the default mode.
 */
using UnityEngine;

public class eTargetController : MonoBehaviour
{
    private float x;
    private float y;
    private float moveSpeed = 150;
    private float rotateSpeed = 50;
    private float scaleSpeed = 0.5f;
    private float minSize = 0.2f;
    private float maxSize = 8.0f;
    private bool mIsMove = false;
    private bool mIsRotate = false;
    private bool mIsScale = false;
    
    private Transform positionObject;
    private Transform rotationObject;
    private bool frontCameraMode = false;
    private bool screenMode = false;
    private int screenState = 0;
    private int scenesState = 0;

    /// <summary>
    /// Start sets this to false, overriding any Inspector value.
    /// </summary>
    [SerializeField]
    public bool mIsController = false;
    
    /// <summary>
    /// Requires InitController first, since both transforms are null until then. Scale is reset on
    /// positionObject, not rotationObject.
    /// </summary>
    public void OnSetRestState()
    {
        if (mIsMove)
        {
            positionObject.localPosition = Vector3.zero;
        }
        else if (mIsRotate)
        {
            rotationObject.localRotation = Quaternion.identity;
        }
        else if (mIsScale)
        {
            positionObject.localScale = Vector3.one;
        }
    }

    public void OnSetPositionState()
    {
        mIsMove = true;
        mIsRotate = false;
        mIsScale = false;
    }

    public void OnSetRotationState()
    {
        mIsMove = false;
        mIsRotate = true;
        mIsScale = false;
    }

    public void OnSetScaleState()
    {
        mIsMove = false;
        mIsRotate = false;
        mIsScale = true;
    }



    /// <summary>
    /// Falls back to 0 when no single mode is set, for example before Start runs, when all three
    /// flags are false.
    /// </summary>
    public int GetControllerState()
    {
        if (mIsMove && !mIsRotate && !mIsScale)
        {
            return 0; //Position
        }
        if(mIsRotate && !mIsMove && !mIsScale)
        {
            return 1; //Rotate
        }
        if(mIsScale && !mIsMove && !mIsRotate)
        {
            return 2; //Scale
        }
        return 0; //Position
    }


    public void EnabledFrontCamrea(bool e)
    {
        frontCameraMode = e;
    }
 
    public void EnabledScreenMode(bool e)
    {
        screenMode = e;
    }

    public void EnabledController(bool e)
    {
        mIsController = e;
    }

    /// <summary>
    /// Resets position, rotation and scale to their neutral values; if called before Start, Start
    /// then overwrites screenState and scenesState with 0.
    /// </summary>
    public void InitController(Transform p, Transform r, int scenes, int screen)
    {
        positionObject = p;
        rotationObject = r;
        screenState = screen;
        scenesState = scenes;
        positionObject.localPosition = Vector3.zero;
        rotationObject.localRotation = Quaternion.identity;
        positionObject.localScale = Vector3.one;
        
    }

    // Use this for initialization
	void Start ()
    {
        frontCameraMode = false;

        screenMode = false;
        screenState = 0;
        scenesState = 0;

        mIsMove = false;
        mIsRotate = true;
        mIsScale = false;

        mIsController = false;
    }
	
	// Update is called once per frame
	void Update ()
    {         
        DefaultController();
	}

    void DefaultController()
    {
    }
}
