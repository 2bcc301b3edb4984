using UnityEngine;

/// <summary>
/// Persistent singleton that owns the game's particle effects, one child ParticleSystem per
/// effect, named as the code names it.
/// </summary>
public class ParticleEffectHandler : MonoBehaviour
{
    #region Singleton

    private static ParticleEffectHandler instance = null;
    public static ParticleEffectHandler Instance
    {
        get
        {
            if (instance == null)
            {
                // Instantiating runs Awake on the new copy, which assigns instance.
                Instantiate(Resources.Load<GameObject>("Prefabs/ParticleEffectHandler"));
            }
            return instance;
        }
    }

    #endregion

    #region MonoBehaviour

    private void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    #endregion

    /// <summary>
    /// Moves the effect to the position and emits count particles there.
    /// </summary>
    public void EmitAt(string effect, int count, Vector3 position)
    {
        Transform effectTransform = transform.FindChild(effect);
        effectTransform.position = position;
        effectTransform.GetComponent<ParticleSystem>().Emit(count);
    }
}
