/*
 * An OverworldGui subclass that adds no members of its own.
 */
using UnityEngine;

public class TrainerGui : OverworldGui {
    public TrainerGui() {
    }
}
