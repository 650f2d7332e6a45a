using UnityEngine;

/// <summary>
/// Component with no behaviour beyond an empty Start.
/// </summary>
public class healthBar : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

}
