using UnityEngine;

public class LootboxAwardGUI : MonoBehaviour
{
    /// <summary>
    /// Used by Unity. Add to Animation String to disable the "notification" after animation completes.
    /// </summary>
    public void Finish()
    {
        gameObject.SetActive(false);
    }
}
