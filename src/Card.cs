/*
 * Shows a card from server data by loading sprites from Resources: suit images by type, point
 * images by colour plus point, then stores the point and type.
 */
using UnityEngine;
using UnityEngine.UI;

public class Card : MonoBehaviour 
{
	public Image []cardTexture;
	public Image []cardPointTexture;
	public string cardColor;
	public string cardPoint;

	/*设置扑克的真正花色和数值*/
	public void SetCardTextureAndPiont(GlobalDataScript.ServerCardsDataStruct _struct)
	{
		//设置左下角的花色
		for(var i=0;i<cardTexture.Length;i++)
		{
			cardTexture[i].sprite=Resources.Load<Sprite>("UI/CardsUI/images/"+_struct.type);
			
		}
		
		/*根据 服务端给的数据设置图片的红黑情况 和点数的大小*/
		string color;
		// Only "red" and "block" count as red; e.g. type "block" with point "10" loads sprite
		// "red10".
		if(_struct.type=="red"||_struct.type=="block")
		{
			color="red";
		}
		else
		{
			color="black";
		}
		
		//服务器端发送过来的真正的点数和花色
		SetCardData(_struct.cardPoint, _struct.type);
		
		//将扑克中间的点数和花色显示出来	
		for(var i=0;i<cardPointTexture.Length;i++)
		{
			
			string configpoint=color+_struct.cardPoint;
			cardPointTexture[i].sprite=Resources.Load<Sprite>("UI/CardsUI/images/"+configpoint);
		}
		
	}
	
	
	public void SetCardData(string point,string _color)
	{
		cardColor=_color;
		cardPoint=point;
	}
}
