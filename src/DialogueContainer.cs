/*
 * Holds the chain that CharRB sends to DialogueHandler when this sign is read.
 */
using UnityEngine;

public class DialogueContainer : MonoBehaviour
{
    public DialogueChain dl;
}
