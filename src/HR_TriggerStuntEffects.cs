/*
 * When a collider tagged TriggerTag enters, time slows to TimeScaleValue and a camera is shown,
 * moved through each child of this object every CameraPerPositionTime seconds and aimed at the
 * entering object every frame. After the last position, one more interval passes before the camera
 * is hidden, the index reset and time scale restored to 1. Invoke timings run on scaled time, so
 * each interval lasts longer in real time while slowed.
 */
using UnityEngine;

public class HR_TriggerStuntEffects : MonoBehaviour
{
    public float CameraPerPositionTime;
    public string TriggerTag = "Player";
    [Range(0, 1)]
    public float TimeScaleValue = 0.5f;
    GameObject LookAtPlayerCamera;

    Transform[] _cameraPositions;
    bool _lookAtObject;
    GameObject _lookAtTarget;
    int _index;

    void Awake()
    {
        // Positions are cached in child order, which is the order the camera visits them.
        _cameraPositions = new Transform[transform.childCount];

        for (int i = 0; i < _cameraPositions.Length; i++)
        {
            _cameraPositions[i] = transform.GetChild(i);
        }

        _index = 0;

        // The camera is the parent's first child, so this object needs a parent.
        LookAtPlayerCamera = transform.parent.GetChild(0).gameObject;
    }

    void ChangeLookAtCameraPosition()
    {
        Debug.Log("Invoking");

        // The first call comes with zero delay, so the first child's position is used at once.
        LookAtPlayerCamera.transform.position = _cameraPositions[_index].position;

        LookAtPlayerCamera.SetActive(_lookAtObject);

        _index++;
        // After the last position, stop repeating and end the pass after one more interval.
        if (_index > _cameraPositions.Length - 1)
        {
            CancelInvoke("ChangeLookAtCameraPosition");
            Invoke("CancelInvokeFunction", CameraPerPositionTime);
        }
    }

    void CancelInvokeFunction()
    {
        Debug.Log("Cancel Invoke");
        // With no arguments, this stops every pending invoke on this component.
        CancelInvoke();

        _lookAtObject = false;
        LookAtPlayerCamera.SetActive(_lookAtObject);
        // Ready for the next pass.
        _index = 0;
        Time.timeScale = 1;
    }

    void OnTriggerEnter(Collider _collider)
    {
        Debug.Log(_collider.name);
        if (_collider.CompareTag(TriggerTag))
        {
            _lookAtTarget = _collider.gameObject;
            InvokeRepeating("ChangeLookAtCameraPosition", 0, CameraPerPositionTime);
            Time.timeScale = TimeScaleValue;
            // The flag is toggled rather than set, so a second entry during a pass turns the
            // camera off.
            _lookAtObject = !_lookAtObject;

            LookAtPlayerCamera.SetActive(_lookAtObject);
        }
    }

    void Update()
    {
        // Re-aiming every frame keeps the camera on the target while it moves.
        if (_lookAtObject)
        {
            LookAtPlayerCamera.transform.LookAt(_lookAtTarget.transform);
        }
    }
}
