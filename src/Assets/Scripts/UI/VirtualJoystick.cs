/*
 * On-screen joystick that feeds two SimInput axes. NGUI's OnPress calls Hold or Release and
 * captures the touch. While pressed, Update turns the touch position into an offset from the
 * joystick centre, applies locks and dead zones, and caps its length at 1. It then moves and turns
 * the knob and writes both components to the axes. Release zeroes the direction and axes.
 */
using UnityEngine;

public class VirtualJoystick : MonoBehaviour
{
    public GameObject cameraObject;
    public GameObject knob;

    public bool alwaysShowKnob;

    private bool _isPressing;
    private Vector3 _holdPosition;
    private Vector3 _dir;
    public string axisX = "Horizontal";
    public string axisY = "Vertical";
    public bool lockX;
    public bool lockY;
    public float deadX;
    public float deadY;

    public float knobMoveScale = 1f;

    float _knobInitAngle;
    private UICamera.MouseOrTouch _touch;

    public bool IsPressing
    {
        get
        {
            return _isPressing;
        }
    }

    public Vector3 Dir
    {
        get
        {
            return _dir;
        }
    }


    void Start()
    {
        // Kept as an offset so the knob's authored rotation is preserved when it turns toward the
        // direction.
        _knobInitAngle = knob.transform.localRotation.eulerAngles.z;
        // Starts released so the axes read 0 and the knob is hidden unless alwaysShowKnob is set.
        Release();
    }

    void Update()
    {
        if (!_isPressing)
        {
            return;
        }

        if (_touch != null)
        {
            // Without a captured touch, the screen position given to SetHoldPosition is used.
            _holdPosition = _touch.pos;
        }


        var current = cameraObject.camera.ScreenToWorldPoint(_holdPosition);
        // Scaling by 4 means a world offset of 0.25 already gives full deflection; dead zones are
        // compared after this scaling.
        _dir = (current - transform.position) * 4f;
        _dir.z = 0;

        if (lockX || Mathf.Abs(_dir.x) < deadX)
        {
            _dir.x = 0;
        }
        if (lockY || Mathf.Abs(_dir.y) < deadY)
        {
            _dir.y = 0;
        }

        // An offset of (0.3, 0.4) scales to (1.2, 1.6), length 2, and normalizes to (0.6, 0.8);
        // shorter vectors keep their length for partial input.
        if (_dir.magnitude > 1f)
        {
            _dir.Normalize();
        }

        knob.transform.localPosition = _dir * knobMoveScale;

        float r = Mathf.Atan2(_dir.y, _dir.x) * Mathf.Rad2Deg + _knobInitAngle;
        knob.transform.localRotation = Quaternion.AngleAxis(r, Vector3.forward);

        SimInput.SetAxis(axisX, _dir.x);
        SimInput.SetAxis(axisY, _dir.y);
    }

    public void SetHoldPosition(Vector3 value)
    {
        _holdPosition = value;
    }

    public void Hold()
    {
        _isPressing = true;
        if (!alwaysShowKnob)
        {
            knob.SetActive(true);
        }
    }

    public void Release()
    {
        _isPressing = false;

        if (!alwaysShowKnob)
        {
            knob.SetActive(false);
        }
        else
        {
            knob.transform.localPosition = Vector3.zero;
        }

        _dir = Vector3.zero;

        SimInput.SetAxis(axisX, 0);
        SimInput.SetAxis(axisY, 0);
    }

    void OnPress(bool isDown)
    {
        if (isDown)
        {
            Hold();
            _touch = UICamera.currentTouch;
        }
        else
        {
            Release();
            _touch = null;
        }
    }
}
