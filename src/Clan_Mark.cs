using UnityEngine;

/// <summary>
/// A clan mark: the four parts of a player's guild_mark, each a frame of its sprite; hidden for a
/// player without a clan.
/// </summary>
public class Clan_Mark : MonoBehaviour
{
	public PackedSprite		img_mark0;
	public PackedSprite		img_mark1;
	public PackedSprite		img_mark2;
	public PackedSprite		img_mark3;

	public void draw(ST_PLAYER player)
	{
		PackedSprite[] parts = { img_mark0, img_mark1, img_mark2, img_mark3 };
		for(int i=0; i<parts.Length; i++)
		{
			parts[i].Hide(player.guild_id == 0);
			parts[i].PlayAnim(player.guild_mark[i]);
		}
	}
}
