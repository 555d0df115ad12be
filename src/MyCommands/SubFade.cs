/*
 * Subcommand that asks the screen fade UI to fade in or out in a color, after an optional delay.
 * Depending on waitFade it waits for the delay plus the fade, then always waits afterTime more. It
 * logs an error and ends at once if no fade UI exists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityExtensions;


namespace MyCommands
{
    //画面全体をフェードイン/アウトするクラス
    [Serializable]
    public class SubFade : SubCommand
    {
        public enum Type { IN, OUT }
        [Header("[Fade]")]
        public Type fadeType;

        [Header("[WaitTime]")]
        //フェード時間
        public float previousTime = 0.0f;
        public float afterTime = 0.0f;
        public float fadeTime = 1.0f;
        public Color fadeColor = Color.black;

        public bool waitFade = true;
        //エディタ上での色
        public override Color color
        {
            get { return Color.black; }
        }

        //フェードUIを制御するスクリプト
        public override IEnumerator Action(GameObject target)
        {
            if (FadeUIScript.Instance == null) {
                Debug.LogError("Not found fadeimage!");
                // Ends without the after-wait, so the sequence continues immediately.
                yield break;
            }
            //フェードイン
            if (fadeType == Type.IN) {
                FadeUIScript.Instance.fadeUI (FadeUIScript.FadeType.FADEIN, fadeColor, fadeTime, previousTime);
            }
            //フェードアウト
            else {
                FadeUIScript.Instance.fadeUI (FadeUIScript.FadeType.FADEOUT, fadeColor, fadeTime, previousTime);
            }
            if (waitFade) {
                // For example fadeTime 1 and previousTime 0.5 hold for 1.5 s.
                yield return new WaitForSeconds(fadeTime + previousTime);
            }
            // Waited regardless of waitFade, so with waitFade off only afterTime delays the next
            // subcommand.
            yield return new WaitForSeconds(afterTime);
            yield return true;
        }

        protected override string getName() {
            nameString = "Fade";
            return base.getName();
        }

        // エディタ上で表示される説明
        public override string getDescription()
        {
            // For example "FadeIN: 1 / Wait: 0 0" with the defaults and fadeType IN.
            descriptionString = "Fade" + fadeType.ToString() + ": " + fadeTime.ToString() + " / Wait: " + previousTime.ToString() + " " + afterTime.ToString();
            return base.getDescription();
        }
    }
}
