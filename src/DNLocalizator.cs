/*
 * Localizes a Text component when show tweens run and shrinks it to fit maxWidth.
 */
using UnityEngine;
using UnityEngine.UI;

public class DNLocalizator:DNShowGuiTweenBase 
{
   public string textID;
   public float maxWidth=10000f;

   public override void Run() 
   {
       Text text = GetComponent<Text>();
       if(text)
       {
           text.text=DNStringManager.GetInstance().GetString(textID);
           if(text.preferredWidth>maxWidth)
           {
               // Example: a preferred width of 500 with maxWidth 400 gives a scale of 0.8 on x and
               // y.
               float ratio = maxWidth/text.preferredWidth;
               text.transform.localScale = new Vector3(ratio,ratio);
           }
       }
       else
       {
           Debug.LogError("object has no text component");
       }
   }

}
