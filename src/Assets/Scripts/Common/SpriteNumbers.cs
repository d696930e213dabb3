/*
 * Draws an integer as a row of spawned UISprite digits, optionally preceded by a sign sprite, laid
 * out left to right by each sprite's width. ShowNumber(int) clears the previous sprites, draws
 * with the default color and restarts any attached animation. ClearNumber hands every spawned
 * sprite back to Spawner_c.
 */
using System;
using UnityEngine;
using GameProtocol;
public class SpriteNumbers : MonoBehaviour {

    /// <summary>
    /// Indices 0 to 9 are digit sprites; index 10 is used for positive values, 11 for negative
    /// values and 12 for zero.
    /// </summary>
    private static System.String[] NUM_ARRAY = 
    { 
        "-hpb_0","-hpb_1","-hpb_2","-hpb_3","-hpb_4","-hpb_5","-hpb_6","-hpb_7","-hpb_8","-hpb_9","+hpb", "-hpb","icon_pvp_miss"
    };

    public UISprite spriteNumberPrefabs;

    private UISpriteNumber[] spriteNumber;
    public int number;
    public bool showSign = true;

    public Color color = Color.red;


    public void Clear()
    {
       
    }

    public void ShowNumber(int number)
    { 
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
        ClearNumber();

        ShowNumber(number, color);
        if (animation)
        {
            animation.Stop();
            animation.Play();
        }
    }

    public void ShowNumber(int number, Color color)
    {
        Clear();
        // Only the magnitude is drawn as digits, and the sign comes from a separate sprite; e.g.
        // -25 becomes the string "25".
        this.number = Mathf.Abs(number);
        String str = this.number.ToString();
        int index = -1;
        int count = 0;
        if (showSign)
        {
            if (number > 0)
            {
                index = 10;
            }
            else if (number < 0)
            {
                index = 11;
            }
            else if (number == 0)
            {
                index = 12;
            }
            // Slot 0 holds the sign sprite and the digits follow, so -25 fills three slots:
            // "-hpb", "-hpb_2", "-hpb_5".
            if (index > 0 && index < NUM_ARRAY.Length)
            {
                spriteNumber = new UISpriteNumber[str.Length + 1];

                InitNum(ref spriteNumber[count], index, gameObject);
                spriteNumber[count].SetColor(color);
                count++;
            }
        }
        // Relies on ClearNumber having nulled the array; without a sign, the array has exactly one
        // slot per digit.
        if (spriteNumber == null)
        {
            spriteNumber = new UISpriteNumber[str.Length];
        }

        // For zero, no digits are drawn and no layout runs, so with showSign only the zero sprite
        // (index 12) appears.
        if (number != 0)
        {
            for (int i = count; i < str.Length + count; i++)
            {
                String strnum = str.Substring(i - count, 1);

                InitNum(ref spriteNumber[i], System.Int32.Parse(strnum), gameObject);
                spriteNumber[i].SetColor(color);
            }
            float wid = 0;
            // Each sprite's x is the sum of the widths before it; e.g. widths 10, 12, 12 give x =
            // 0, 10, 22.
            foreach (UISpriteNumber ui in spriteNumber)
            {
                ui.spriteNumber.transform.localPosition = new Vector3(wid, ui.spriteNumber.transform.localPosition.y, ui.spriteNumber.transform.localPosition.z);
                wid += ui.GetWidth();
            }
        }
        // Only the value 1, not -1, schedules the object to hide after 0.5 s.
        if (number == 1)
        {
            Invoke("SetVisible", 0.5f);

        }

    }
    /// <summary>
    /// Takes the slot by ref so the new UISpriteNumber lands in the array; the spawned sprite
    /// copies the prefab's local transform under parent.
    /// </summary>
    private void InitNum(ref UISpriteNumber num, int number, GameObject parent)
    {
        num = new UISpriteNumber();

        num.spriteNumberPrefab = spriteNumberPrefabs;
        num.spriteNumber = Spawner_c.Spawn(spriteNumberPrefabs.gameObject, Vector3.zero, Quaternion.identity).gameObject.GetComponent<UISprite>();
        num.spriteNumber.spriteName = NUM_ARRAY[number];
        num.spriteNumber.transform.parent = parent.transform;
        num.spriteNumber.transform.localPosition = num.spriteNumberPrefab.transform.localPosition;
        num.spriteNumber.transform.localRotation = num.spriteNumberPrefab.transform.localRotation;
        num.spriteNumber.transform.localScale = num.spriteNumberPrefab.transform.localScale;
        num.spriteNumber.MakePixelPerfect();

        num.spriteNumber.gameObject.SetActive(true);
    }


    private void SetVisible()
    {
        CancelInvoke("SetVisible");
        gameObject.SetActive(false);

    }


    public void ClearNumber()
    {
        if (spriteNumber == null)
        {
            return;
        }

        for (int i = 0; i < spriteNumber.Length; i++)
        {
            if (spriteNumber[i] != null)
            {
                spriteNumber[i].Destory();
            }
        }
        // Nulling the array lets the next ShowNumber allocate a fresh one sized for its value.
        spriteNumber = null;
    }

    public void NummberAlphaOff()
    {
    }

}
