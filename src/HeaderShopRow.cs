/*
 * Shop row asset that carries only a header name.
 */
using System;
using UnityEngine;

[Serializable]
[CreateAssetMenu(menuName = "Shop/HeaderShopRow", order = 1)]
public class HeaderShopRow : ShopRow
{
    public string headerName;
}
