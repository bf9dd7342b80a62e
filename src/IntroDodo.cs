/*
 * Walks an intro character toward TargetPos, pausing once to wave when it first reaches local X 0.
 * During the wave the walking image is swapped for the waving one for _waveTime seconds. Walking
 * then resumes until the target is reached and the script deactivates.
 */
using UnityEngine;
using UnityEngine.UI;


public class IntroDodo : MonoBehaviour
{
    public bool IsActive = true;

    public bool IsWaving;

    /// <summary>
    /// Keeps the wave to a single time, even though X stays at or above 0 afterwards.
    /// </summary>
    private bool _hasWavedBefore;

    public Vector2 TargetPos;

    private float _moveSpeed = 50f;

    private float _waveTime = 5f;

    private float _currentWaveTime;

    public Image WalkingImg;
    public Image WavingImg;

    void Update()
    {
        if (IsActive)
        {
            Vector3 pos = transform.localPosition;

            if (!_hasWavedBefore && pos.x >= 0f)
            {
                _hasWavedBefore = true;
                IsWaving = true;

                WalkingImg.enabled = false;
                WavingImg.enabled = true;
            }

            if (IsWaving)
            {
                _currentWaveTime += Time.deltaTime;

                if (_currentWaveTime >= _waveTime)
                {
                    _currentWaveTime = 0f;
                    IsWaving = false;

                    WavingImg.enabled = false;
                    WalkingImg.enabled = true;
                }
            }
            else
            {
                // Movement happens only when not waving, so the character stands still during the
                // wave.
                Vector2 distVector = TargetPos - new Vector2(pos.x, pos.y);

                float dist = distVector.magnitude;

                if (dist < 0.01f)
                {
                    IsActive = false;
                    transform.localPosition = TargetPos;
                }
                else
                {
                    // At 50 units per second, a 100-unit walk takes about 2 seconds.
                    transform.localPosition = Vector2.MoveTowards(transform.localPosition, TargetPos, _moveSpeed * Time.deltaTime);
                }
            }
        }
    }
}
