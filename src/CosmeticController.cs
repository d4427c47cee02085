/*
 * Defines the serializable record for one cosmetic: its id, purchase flag and type. The Start,
 * load, save and PurchaseCosmetic methods have empty bodies, so calling them changes nothing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public partial class CosmeticController : MonoBehaviour
{
    [Serializable]
    public struct CosmeticItem
    {
        public int CosmeticID;

        public bool Purchased;

        public CosmeticType typeOfCosmetic;
    }

    
    void Start()
    {
        
    }

    void LoadData()
    {
        
    }

    void Load()
    {
        
    }

    void Save()
    {
        
    }

    public void PurchaseCosmetic(int id)
    {
        
    }
    
    
}
