/*
 * Holds the widgets and target guild id for one guild join invitation prompt.
 */
using UnityEngine;

public sealed class GuildJoinInvitation : MonoBehaviour 
{
    [HideInInspector]
    public int guildId;
    public UISprite profileSprite;
    public UILabel descLabel;
    public UIButton confirmButton;
    public UIButton cancelButton;
}
