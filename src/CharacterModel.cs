/*
 * Drives a selectable character model: its unlock state, a continuous spin, and the move-and-scale
 * animation when it is picked. CharacterSelect reparents the model and sends CharacterSelected or
 * CharacterDeselected. Each of these stops running coroutines, then eases the model onto its new
 * parent and scales it to 1.5 or back to 1.
 */
using UnityEngine;
using System.Collections;

public class CharacterModel : MonoBehaviour {
    private const float rotationSpeed = 60f;
    private const float movementSpeed = 15f;
    private const float scaleSpeed = 5f;
    private Vector3 scale;

    public string Name;
    public int Price;
    private bool isUnlocked;

    private Vector3 rotation;
    private bool isChaseObject;
    private bool isSelected;

    public bool IsUnlocked {
        get { return isUnlocked; }
    }

	void Start () {
        // The preference key is the model's Name; a stored 1 marks it bought, so its price drops
        // to 0.
        if (PlayerPrefs.GetInt(Name, 0) == 1) {
            isUnlocked = true;
            Price = 0;
        }
        if (transform.parent.tag == "ChaseObject")
            isChaseObject = true;
        scale = transform.localScale;
        rotation = transform.eulerAngles;
	}

    private void Update() {
        // The angle lives in the rotation field and wraps at 360, so it keeps advancing even while
        // it isn't applied.
        rotation.y += Time.deltaTime * rotationSpeed;
        if (rotation.y >= 360f)
            rotation.y -= 360f;

        if (isUnlocked) {
            if (isChaseObject) {
                // A selected model under a chase object keeps the zero rotation set in
                // CharacterSelected instead of spinning.
                if (isSelected == false)
                    transform.eulerAngles = rotation;
            }
            else
                transform.eulerAngles = rotation;
        }
    }

    /// <summary>
    /// Changes only this component's fields.
    /// </summary>
    public void UnlockCharacter() {
        isUnlocked = true;
        Price = 0;
    }

    private void CharacterSelected() {
        isSelected = true;
        if (isChaseObject)
            transform.localEulerAngles = Vector3.zero;
        // Stopping first keeps an opposite scale or move coroutine from fighting the new ones.
        StopAllCoroutines();
        StartCoroutine(MoveToTarget());
        StartCoroutine(ScaleUp());
    }

    private void CharacterDeselected() {
        isSelected = false;
        StopAllCoroutines();
        StartCoroutine(MoveToTarget());
        StartCoroutine(ScaleDown());
    }

    private IEnumerator MoveToTarget() {
        while (Mathf.Abs(Vector3.Distance(transform.position, transform.parent.position)) > 0.1f) {
            // Each fixed step covers 15 × fixedDeltaTime of the remaining gap, 30% at 0.02 s, so
            // the motion eases out; within 0.1 the loop ends and snaps.
            transform.position += (transform.parent.position - transform.position) * Time.fixedDeltaTime * movementSpeed;
            yield return new WaitForFixedUpdate();
        }
        transform.position = transform.parent.position;
    }

    private IEnumerator ScaleUp() {
        while (scale.x < 1.5f) {
            // At 0.02 s per step this adds 0.1 per axis, so growing from 1 to 1.5 takes five
            // steps.
            scale.x += Time.fixedDeltaTime * scaleSpeed;
            scale.y += Time.fixedDeltaTime * scaleSpeed;
            scale.z += Time.fixedDeltaTime * scaleSpeed;
            transform.localScale = scale;
            yield return new WaitForFixedUpdate();
        }
    }

    private IEnumerator ScaleDown() {
        while (scale.x > 1f) {
            scale.x -= Time.fixedDeltaTime * scaleSpeed;
            scale.y -= Time.fixedDeltaTime * scaleSpeed;
            scale.z -= Time.fixedDeltaTime * scaleSpeed;
            transform.localScale = scale;
            yield return new WaitForFixedUpdate();
        }
    }
}
