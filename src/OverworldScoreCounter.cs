/*
 * Shows the top score as eight digits. When a LevelScoreToken is present and its PreviousScore is
 * below the saved top score, it first shows the previous score, rolls the digits to token.Score
 * one by one, and destroys the token. Otherwise it shows the saved top score at once. Either path
 * ends in DoDoorCheck; on the animated path that happens only after the roll finishes.
 */
using System.Collections;
using UnityEngine;


public class OverworldScoreCounter : MonoBehaviour {
    public tk2dTextMesh scoreMesh;
    int skipCount;
    // Use this for initialization
    void Start() {

        SerialisationHelper helper = SerialisationHelper.Get();
        int top = helper.GetTopScore();
        LevelScoreToken token = this.FindObjectOfType<LevelScoreToken>();

        if (token && token.PreviousScore < top) {
            // The format pads to eight digits, so 340 shows as 00000340.
            scoreMesh.SetText(string.Format("{0:00000000}", token.PreviousScore));
            StartCoroutine(DoAnimate(token.PreviousScore, token.Score));
            Destroy(token.gameObject);
        }
        else {
            scoreMesh.SetText(string.Format("{0:00000000}", helper.GetTopScore()));
            DoDoorCheck(helper.GetTopScore());
        }
    }

    void DoDoorCheck(float toScore) {
        // The achievement is reported every time the score reaches 10000000. The door opens, plays
        // its sound and saves its flag only the first time.
        if (toScore >= 10000000) {
            this.FindObjectOfType<Socialite>().ReportAchievement("Freedom", 100);
        }
        if (!SerialisationHelper.GetDoorOpen() && toScore >= 10000000) {
            SerialisationHelper.SetDoorOpen(true);
            OverworldJukebox.Get().PlayDoorOpen();
            this.FindObjectOfType<OverworldActioner>().OpenDoor();
        }
    }

    IEnumerator DoAnimate(int fromScore, int toScore) {


        yield return new WaitForSeconds(0.4f);
        char[] actualScore = string.Format("{0:00000000}", toScore).ToCharArray();
        // Digits are stored ones first: for 340, finalScore is [0,4,3,0,0,0,0,0].
        int[] finalScore = new int[] { int.Parse(actualScore[7].ToString()),
        int.Parse(actualScore[6].ToString()),
        int.Parse(actualScore[5].ToString()),
        int.Parse(actualScore[4].ToString()),
        int.Parse(actualScore[3].ToString()),
        int.Parse(actualScore[2].ToString()),
        int.Parse(actualScore[1].ToString()),
        int.Parse(actualScore[0].ToString()),};

        // The index of the highest nonzero digit: for 340 it is 2, and -1 for a score of 0.
        int indexOfHighestNonZero = -1;
        for (int i = finalScore.Length - 1; i >= 0; i--) {
            if (finalScore[i] != 0) {
                indexOfHighestNonZero = i;
                break;
            }
        }

        // Each entry is the time at which digit i (ones first) stops spinning. For 340 (highest
        // nonzero index 2), the ones settle at 0.3 s, the tens at 0.6 s and the hundreds at 1.0 s,
        // then the leading zeros settle from 1.1 s to 1.5 s. A score of 0 settles every digit at
        // 0.1 s.
        float[] timesToWait = new float[8];
        if (indexOfHighestNonZero == 7) {
            timesToWait = new float[] { 0.3f, 0.6f, 1f, 1.5f, 2.4f, 4.0f, 5.0f, 6.0f };
        }
        if (indexOfHighestNonZero == 6) {
            timesToWait = new float[] { 0.3f, 0.6f, 1f, 1.5f, 2.4f, 4.0f, 5.0f, 5.1f };
        }
        if (indexOfHighestNonZero == 5) {
            timesToWait = new float[] { 0.3f, 0.6f, 1f, 1.5f, 2.4f, 4.0f, 4.1f, 4.2f };
        }
        if (indexOfHighestNonZero == 4) {
            timesToWait = new float[] { 0.3f, 0.6f, 1f, 1.5f, 2.4f, 2.5f, 2.6f, 2.7f };
        }
        if (indexOfHighestNonZero == 3) {
            timesToWait = new float[] { 0.3f, 0.6f, 1f, 1.5f, 1.6f, 1.7f, 1.8f, 1.9f };
        }
        if (indexOfHighestNonZero == 2) {
            timesToWait = new float[] { 0.3f, 0.6f, 1f, 1.1f, 1.2f, 1.3f, 1.4f, 1.5f };
        }
        if (indexOfHighestNonZero == 1) {
            timesToWait = new float[] { 0.3f, 0.6f, 0.7f, 0.8f, 0.9f, 1.0f, 1.1f, 1.2f };
        }
        if (indexOfHighestNonZero == 0) {
            timesToWait = new float[] { 0.3f, 0.4f, 0.5f, 0.6f, 0.7f, 0.8f, 0.9f, 1.0f };
        }
        if (indexOfHighestNonZero == -1) {
            timesToWait = new float[] { 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f };
        }

        float timeSpinning = 0f;



        while (true) {
            // This is an approximate clock: each tick adds the fixed 0.025 s wait plus the frame
            // time.
            timeSpinning += 0.025f + Time.deltaTime;
            int[] chars = new int[8];
            for (int i = 7; i >= 0; i--) {
                if (timeSpinning > timesToWait[i]) {
                    chars[i] = finalScore[i];
                }
                else {
                    DoSoundOffset();
                    // An unsettled digit shows a random value from 1 to 9, since the upper bound
                    // is excluded, so never 0. Each one also triggers a quiet click.
                    chars[i] = Random.Range(1, 10);
                }
            }

            var s = new System.Text.StringBuilder();
            s.Append(chars[7]);
            s.Append(chars[6]);
            s.Append(chars[5]);
            s.Append(chars[4]);
            s.Append(chars[3]);
            s.Append(chars[2]);
            s.Append(chars[1]);
            s.Append(chars[0]);

            scoreMesh.SetText(s.ToString());

            // Stops after the last digit settles, so the final text equals the padded target
            // score.
            if (timeSpinning > timesToWait[7]) { break; }

            yield return new WaitForSeconds(0.025f);


        }
        DoDoorCheck(toScore);

    }

    void DoSoundOffset() {
        StartCoroutine(DoSoundOffsetRoutine());
    }

    IEnumerator DoSoundOffsetRoutine() {
        // A random delay of 0 to 0.15 s spreads out the clicks from one tick so they do not all
        // start together.
        float secondsToWait = Random.Range(0f, 0.15f);
        yield return new WaitForSeconds(secondsToWait);
        OverworldJukebox.Get().PlayGenericUIClick(0.2f);
    }
}
