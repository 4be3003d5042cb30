using UnityEngine;
using UnityEngine.UI;

public class pushthetilescript : MonoBehaviour
{
    /// <summary>
    /// Set after a tap; after that, scrolling off screen no longer ends the game.
    /// </summary>
    private bool hasthisbeenused = false;
    public GameObject deathpoints;
    private bool hasendedthegame = false;
    private bool hasaddedtoscore = false;
    /// <summary>
    /// Tiles with value 0 stay untappable until the game has started; a tap on a tile with a
    /// positive value is what starts the game.
    /// </summary>
    public int tiesiognumeris;

    // Update is called once per frame
    void Update()
    {
        if (scriptthatcontrolseverything.thegamehavestarted == true)
        {
            GetComponent<Image>().raycastTarget = true;
        }
        if (tiesiognumeris == 0)
        {
            if (scriptthatcontrolseverything.thegamehavestarted != true)
            {
                GetComponent<Image>().raycastTarget = false;
            }
        }

        if (hasthisbeenused == false)
        {
            // A tile not yet tapped that is more than 5 units below the camera counts as a miss
            // and ends the game; hasendedthegame makes sure this fires only once.
            if (deathpoints.transform.position.y < Camera.main.transform.position.y - 5f)
            {
                if (hasendedthegame == false)
                {
                    hasendedthegame = true;
                    scriptthatcontrolseverything.isthegameover = true;
                    GetComponent<Animator>().SetTrigger("Pressed");
                }
            }
        }

        // Beyond 10 units below the camera the tile is removed, whether or not it was tapped.
        if (deathpoints.transform.position.y < Camera.main.transform.position.y - 10f)
        {
            Destroy(this.gameObject);
        }
    }

    public void disablebutton()
    {
        // hasaddedtoscore makes sure each tile adds to the score only once, even when tapped
        // repeatedly.
        if (hasaddedtoscore == false)
        {
            if (tiesiognumeris > 0)
            {
                scriptthatcontrolseverything.thegamehavestarted = true;
            }

            hasaddedtoscore = true;
            scriptthatcontrolseverything.justthescorecount = scriptthatcontrolseverything.justthescorecount + 1;
        }

        hasthisbeenused = true;
        GetComponent<Button>().interactable = false;
    }    
}
