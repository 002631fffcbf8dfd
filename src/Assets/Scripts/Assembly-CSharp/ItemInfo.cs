/*
 * Plain data for one item; the constructor fills only name and type, so both sprites start null.
 */
using UnityEngine;

public class ItemInfo
{
    public string m_Name;
    public ItemType m_ItemType;
    public Sprite m_Sprite;
    public Sprite m_BigSprite;

    public ItemInfo(string Name, ItemType Type)
    {
        m_Name = Name;
        m_ItemType = Type;
    }
}
