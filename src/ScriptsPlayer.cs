/*
 * Scales a bird up and back down over time, and ends the game on its first trigger contact,
 * playing the fail sound once.
 */
using UnityEngine;
using System.Collections;

public class ScriptsPlayer : MonoBehaviour
{
    public IEnumerator ScaleRotatingBird(float scale, float duration)
    {
        return ScaleBird(scale, duration);
    }

    public IEnumerator ScaleShootingBird(float scale, float duration)
    {
        return ScaleBird(scale, duration);
    }

    // The bird reaches scale after duration and is back at its normal size after twice duration.
    IEnumerator ScaleBird(float scale, float duration)
    {
        float start = Time.time;
        while (Time.time - start < duration * 2)
        {
            // For example, with scale 1.5 and duration 0.2: at 0.1 s part is 0.5 and size 1.25; at
            // 0.3 s part is 1.5, folded to 0.5, so size is 1.25 again.
            float part = (Time.time - start) / duration;
            if (part > 1)
                part = 2 - part;
            float size = 1 + (scale - 1) * part;
            transform.localScale = new Vector3(size, size, 1);
            yield return null;
        }
        transform.localScale = new Vector3(1, 1, 1);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        SpawnShootingBalls spawnShootingBalls = GameObject.Find("SpawnBird").GetComponent<SpawnShootingBalls>();
        // Both colliders of a contact get OnTriggerEnter2D, so this guard keeps the fail sound to
        // one play.
        if (!spawnShootingBalls.gameOver)
        {
            spawnShootingBalls.gameOver = true;
            ScriptsMusic.scriptsMusic.Fail();
        }
    }
}
