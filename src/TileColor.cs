using UnityEngine;
using UnityEngine.UI;

public class TileColor : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

}
