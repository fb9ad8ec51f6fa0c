using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UIElements;
using Image = UnityEngine.UI.Image;

public class UpPanel : MonoBehaviour
{
    private Animator animator;
    
    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
        // Plays the "UpPanel" state 3 seconds after Start. This needs an Animator on this object
        // with a state of that name.
        StartCoroutine(StartAnimationAfterDelay());
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private System.Collections.IEnumerator StartAnimationAfterDelay()
    {
        yield return new WaitForSeconds(3);
        animator.Play("UpPanel");
    }


}
