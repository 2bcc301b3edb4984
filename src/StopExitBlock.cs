/*
 * Subclass of Block that adds no members, so it behaves exactly like Block.
 */
using UnityEngine;

public class StopExitBlock : Block {

}
