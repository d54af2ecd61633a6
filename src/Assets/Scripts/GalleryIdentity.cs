using UnityEngine;

public class GalleryIdentity : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        if (GameManager.singleton != null)
        {
            GameManager.singleton.PanelGallery = gameObject.GetComponent<MeshRenderer>();
        }
    }
}
