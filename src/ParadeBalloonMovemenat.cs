/*
 * Each frame, moves a parade balloon left along local x and bobs it up and down around its
 * starting height.
 */
using UnityEngine;

public class ParadeBalloonMovemenat : MonoBehaviour {

    private float _originalY;
    private float _randomOffset;
    private float _strength = 5;
    private float _moveSpeed = 10;

    void Start()
    {
        _originalY = transform.localPosition.y;
        _randomOffset = Random.Range(0, 5f);
    }

    void Update()
    {
        Move();
        WindBobbing();
    }

    void WindBobbing()
    {
        // Moves 5 units either side of the y captured in Start and repeats every π seconds. The
        // random 0 to 5 second phase keeps balloons out of step.
        transform.localPosition = new Vector3(transform.localPosition.x, 
            _originalY + (Mathf.Sin((Time.time + _randomOffset) * 2) * _strength), transform.localPosition.z);
    }

    void Move()
    {
        transform.localPosition += -Vector3.right * _moveSpeed * Time.deltaTime;
    }
}
