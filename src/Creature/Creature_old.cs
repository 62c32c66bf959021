using UnityEngine;

/**
 * Крипы, враги
 */
[AddComponentMenu("Scripts/Creature_old")]
public class Creature_old : Mobile {
}
