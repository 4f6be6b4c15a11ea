/*
 * Pops an object in or out by scale. InitButtonAnimation hides the object and stores the hidden
 * size, the shown size and the speed; Play starts a transition, and Update eases the scale each
 * frame until it arrives. Hiding and showing switch renderers and colliders rather than the
 * object's active state.
 */
using UnityEngine;

public class eButtonAnimation : MonoBehaviour
{
    bool mIsPlay = false;
    bool mIsShow = false;
    Vector3 _bSize;
    Vector3 _tSize;
    float _speed;
    public void InitButtonAnimation(Vector3 b, Vector3 t, float s)
    {
        EnabledObject(gameObject, false);
        _bSize = b;
        _tSize = t;
        _speed = s;
        mIsPlay = false;
        mIsShow = false;
    }
    public void Play(bool f)
    {
        // Repeated calls with the same state are ignored. Play(true) grows from the hidden size to
        // the shown size, and Play(false) shrinks back the other way, with the object visible in
        // both cases.
        if (mIsShow != f)
        {
            if (f)
            {
                transform.localScale = _bSize;
                EnabledObject(gameObject, true);
            }
            else
            {
                transform.localScale = _tSize;
                EnabledObject(gameObject, true);
            }
            mIsShow = f;
            mIsPlay = true;
        }
    }


    private void EnabledObject(GameObject r, bool e)
    {
        Renderer[] _r = r.GetComponentsInChildren<Renderer>(true);
        Collider[] _c = r.GetComponentsInChildren<Collider>(true);
        foreach (Renderer _v in _r)
        {
            _v.enabled = e;
        }
        foreach (Collider _v in _c)
        {
            _v.enabled = e;
        }
    }
    void Update()
    {
        if (mIsPlay)
        {

            if (mIsShow)
            {
                // Each frame closes a _speed * deltaTime share of the gap, for example 0.2 at
                // speed 10 and 50 fps. Within 0.01 of the target the scale snaps and the
                // transition stops.
                transform.localScale = Vector3.Slerp(transform.localScale, _tSize, _speed * Time.deltaTime);
                if (Vector3.Distance(transform.localScale, _tSize) < 0.01f)
                {
                    mIsPlay = false;
                    transform.localScale = _tSize;
                }
            }
            else
            {
                transform.localScale = Vector3.Slerp(transform.localScale, _bSize, _speed * Time.deltaTime);
                if (Vector3.Distance(transform.localScale, _bSize) < 0.01f)
                {
                    mIsPlay = false;
                    // Renderers and colliders are hidden only once the shrink has finished.
                    EnabledObject(gameObject, false);
                    transform.localScale = _bSize;
                }
            }
        }
    }
}
