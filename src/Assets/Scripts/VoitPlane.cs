using UnityEngine;

// plane showing a picture to vote for
public class VoitPlane : MonoBehaviour
{
    public int id;      // owner of the picture
    public Player p;

    // give the coin to this picture's player
    public void Vote()
    {
        // The vote goes to LevelManager by the owner id alone.
        LevelManager.instance.AddVote(id);
    }
}
