/*
 * Adds nothing to Block; Player's trigger code kills on any object whose name contains Spikes,
 * whatever its type.
 */
using UnityEngine;

public class Spikes : Block {

}
