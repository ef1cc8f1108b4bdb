/*
 * Level-select tile that renders a level's number, best results, three star flags, cup, package
 * color and lock state, and passes clicks to the enclosing UILevels panel.
 */
using UnityEngine;

public class UILevelItem : MonoBehaviour {
    public LevelInfo info;
    public UILabel title;
    public UILabel time;
    public UILabel points;
    public UISlicedSprite locking;
    public UISlicedSprite background;
	public GameObject passed;
	
	public UISlicedSprite[] stars;
	
	public UISlicedSprite cup;
	
    public void UpdateItem()
    {
		// Indexes are zero-based, so index 0 is labelled "1". A best time or best points of zero
		// or less shows a dash.
		title.text = (info.index+1).ToString();
        if(info.BestTime > 0)
            time.text = (info.BestTime).ToString("#,##0.00");
        else
            time.text = "-";
        if(info.BestPoints > 0)
            points.text = info.BestPoints.ToString("#,##0");
        else
            points.text = "-";
		
		// Each star checks its own flag in info.Stars, so any combination of the three can be lit.
		if(EnumExtensions.IsSet(info.Stars, GSBonusPositions.First))
			stars[0].spriteName = "level_star";
		else
			stars[0].spriteName = "level_star_no";
		
		if(EnumExtensions.IsSet(info.Stars, GSBonusPositions.Second))
			stars[1].spriteName = "level_star";
		else
			stars[1].spriteName = "level_star_no";
		
		if(EnumExtensions.IsSet(info.Stars, GSBonusPositions.Third))
			stars[2].spriteName = "level_star";
		else
			stars[2].spriteName = "level_star_no";
		
		background.color = info.package.packageColor;
		
		if(info.IsClearVictory)
			cup.spriteName = "level_cup";
		else
			cup.spriteName = "level_cup_no";
		
		// The lock shows unless the level is both bought and playable, and passed is always its
		// opposite.
		if(!info.IsBought)
		{
			locking.gameObject.SetActive(true);
		}
		else if(!info.CanPlay)
		{
			locking.gameObject.SetActive(true);
		}
		else
		{
			locking.gameObject.SetActive(false);
		}
		passed.SetActive(info.CanPlay && info.IsBought);
    }
    
    protected void OnClick()
    {
        var panel = ComponentUtils.GetParentComponent<UILevels>(this);
        panel.ItemClick(info);
    }
}
