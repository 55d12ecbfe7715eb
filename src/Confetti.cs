using UnityEngine;

/// <summary>
/// Has no behaviour; the confetti is played from GameController.
/// </summary>
public class Confetti : MonoBehaviour
{
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
