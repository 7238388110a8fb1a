/*
 * Mirrors each player across a networked session through one object per NetworkView, each added to
 * the static allGhosts list. On the owning side the ghost is hidden, follows the local Player_Obj
 * and writes its position, score, death state, animation and velocity. On other machines it reads
 * the same fields in the same order and shows them. The SetGhost RPC gives a ghost its name and
 * skin once the view id matches. Offline ghosts are destroyed as they wake.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class PlayerGhost : MonoBehaviour
{

    public int score;
    public bool dead;
    protected Animator anim;
    public string[] Animations;
    public bool mine = false;
    private GameObject playerObject;
    private GameObject textObj;
    private Animator player_anim;
    public string ghost_name = "Unknown";
    /// <summary>
    /// PlayerController looks through this list for the ghost marked mine when the local player
    /// dies.
    /// </summary>
    public static List<PlayerGhost> allGhosts = new List<PlayerGhost>();

    void Awake()
    {
        // When offline, Destroy only takes effect at the end of the frame, so the rest of Awake
        // still runs and the ghost has already been added to the list.
        allGhosts.Add(this);
        if (!Network.isServer && !Network.isClient)
        {
            Destroy(this.gameObject);
        }
        // Setting itself as the observed component makes Unity call OnSerializeNetworkView on this
        // script.
        this.GetComponent<NetworkView>().observed = this;
        textObj = GetComponentInChildren<TextMesh>().gameObject;
        if (GetComponent<NetworkView>().isMine)
        {
            // The local player already draws itself, so the owned ghost is hidden and kept out of
            // physics. It serves only to carry state to the other players.
            GetComponent<SpriteRenderer>().enabled = false;
            playerObject = GameObject.Find("Player_Obj");
            player_anim = playerObject.GetComponent<Animator>();
            GetComponent<BoxCollider2D>().enabled = false;
            GetComponent<Rigidbody2D>().isKinematic = true;
            textObj.SetActive(false);
            mine = true;
        }
        anim = GetComponent<Animator>();
    }

    void OnSerializeNetworkView(BitStream stream, NetworkMessageInfo info)
    {
        Vector3 pos = Vector3.zero;
        float velx = 0;
        float vely = 0;
        float rot = 0f;
        int score = 0;
        bool dead = false;
        int anim_index = 0;
        // Each field must be written and read in the same order; if one side reorders or adds a
        // field, the values on the reading side shift.
        if (stream.isWriting)
        {
            pos = playerObject.transform.position;
            // Once PlayerController destroys its Rigidbody2D after a loss, the velocity sent is
            // zero.
            if (playerObject.GetComponent<Rigidbody2D>() != null)
            {
                velx = playerObject.GetComponent<Rigidbody2D>().velocity.x;
                vely = playerObject.GetComponent<Rigidbody2D>().velocity.y;
            }
            score = GameManager.Score;
            dead = GameManager.LostGame;
            this.score = score;
            this.dead = dead;
            rot = playerObject.transform.eulerAngles.y;
            // Sends the index of the first Animations entry matching the player's current state on
            // layer 0; if none matches, index 0 is sent.
            for (int i = 0; i < Animations.Length; i++)
            {
                if (player_anim.GetCurrentAnimatorStateInfo(0).IsName(Animations[i]))
                {
                    anim_index = i;
                    break;
                }
            }
            stream.Serialize(ref pos);
            stream.Serialize(ref score);
            stream.Serialize(ref dead);
            stream.Serialize(ref anim_index);
            stream.Serialize(ref rot);
            stream.Serialize(ref velx);
            stream.Serialize(ref vely);

        }
        else
        {
            stream.Serialize(ref pos);
            stream.Serialize(ref score);
            stream.Serialize(ref dead);
            stream.Serialize(ref anim_index);
            stream.Serialize(ref rot);
            stream.Serialize(ref velx);
            stream.Serialize(ref vely);
            transform.position = pos;
            transform.eulerAngles = new Vector3(0, rot, 0);
            // Undoes the body's y rotation on the name label, so the text stays readable when the
            // ghost faces left.
            textObj.transform.localEulerAngles = new Vector3(0, -rot, 0);
            this.score = score;
            this.dead = dead;
            GetComponent<Rigidbody2D>().velocity = new Vector2(velx, vely);
            // An index received from another machine is range-checked before it is used to pick an
            // animation name.
            if (anim_index >= 0 && anim_index < Animations.Length)
            {
                anim.Play(Animations[anim_index]);
            }
        }
    }
    [RPC]
    public void SetGhost(string viewid, string s_name, int skin_id)
    {
        // Compares string forms of the view id, so only the ghost whose view matches takes the
        // name and skin.
        if (viewid == GetComponent<NetworkView>().viewID.ToString())
        {
            ghost_name = s_name;
            try
            {
                // Any exception here, such as a missing TextMesh child, is ignored so that the
                // skin is still applied.
                GetComponentInChildren<TextMesh>().text = ghost_name;
            }
            catch
            {

            }
            Characters mcharacter = GameObject.Find("CharacterManager").GetComponent<Characters>();
            // An out-of-range skin id leaves the current animation unchanged. In range, the chosen
            // character's idle animation serves as the skin.
            if (skin_id >= 0 && skin_id < mcharacter.AllCharacters.Count())
            {
                GetComponent<Animator>().Play(mcharacter.AllCharacters[skin_id].idleanim.name);
            }
        }
    }
}
