/*
 * Registers itself as the shared IFBAdsHelper instance before running base startup.
 */
using VideoAdslib;
using UnityEngine;

public class CFBAdsHelper : IFBAdsHelper
{
    protected override void Start()
    {
        instance = this;
        base.Start();
    }
}
