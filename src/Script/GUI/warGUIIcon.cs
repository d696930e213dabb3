/*
 * Holds the sprite, texture and label references of one skill or prop icon; warGUIPropIcon fills
 * them in, and the class has no behaviour of its own.
 */
using UnityEngine;

public class warGUIIcon : MonoBehaviour {

    public UISprite outLineElement;
    public UISprite iconElement; //技能icon图标
    public UITexture TextureElement;  //道具
    public UITexture TextureNormal;

    public UISprite coolElement;  //cd图片

    public UISprite bgElement; //背景

    public UILabel NumElement; //icon的zi层
    public UILabel KeyElement;     //用于显示按键文字

    //有关道具灰度置灰
    public UITexture TextureShaderGrey;
    public UILabel cdTimeTxt;  //道具CD时间
}
