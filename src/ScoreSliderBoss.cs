/*
 * Keeps a Slider and a text label in the form "score/goal" showing the current score toward a
 * goal. UpdateScore is the one place that writes both displays. AddScore and RemoveScore change
 * the score, clamp it, then call UpdateScore, and return whether an edge was hit. Start shows the
 * initial 0/500.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreSliderBoss : MonoBehaviour {
    public Text ScoreTextElement;
    private int _currentScore;
    private Slider _mySlider;

    private int _currentScoreToReach = 500;

    #region Init

    // Use this for initialization
    private void Start() {
        _mySlider = GetComponent<Slider>();
        if (_mySlider == null) {
            Debug.LogError("Problem found");
        }

        UpdateScore(_currentScore, _currentScoreToReach);
    }

    public bool AlreadyHasMaxScore() {
        // True once the score has reached or passed the goal, for example 500 of 500.
        return _currentScore >= _currentScoreToReach;
    }

    /// <summary>
    /// No clamping happens here. Callers can set any score or goal directly.
    /// </summary>
    public void UpdateScore(int score, int goal) {
        _currentScore = score;
        _currentScoreToReach = goal;
        _mySlider.maxValue = _currentScoreToReach;
        _mySlider.value = _currentScore;
        ScoreTextElement.text = _currentScore + "/" + _currentScoreToReach;
    }

    #endregion

    #region Runtime

    public bool RemoveScore(int scoreToRemove) {
        bool scoreSliderIsEmpty = false;

        _currentScore -= scoreToRemove;
        // The result is true only when the removal would have gone below zero. Example: score 10
        // minus 10 is 0 and returns false. Score 10 minus 15 is clamped to 0 and returns true.
        if (_currentScore < 0) {
            _currentScore = 0;
            scoreSliderIsEmpty = true;
        }

        UpdateScore(_currentScore, _currentScoreToReach);
        ScoreTextElement.text = _currentScore + "/" + _currentScoreToReach;

        return scoreSliderIsEmpty;
    }

    public bool AddScore(int scoreToAdd) {
        bool scoreSliderIsFull = false;

        _currentScore += scoreToAdd;
        // A negative scoreToAdd is allowed, and the score is kept from dropping below zero.
        if (_currentScore < 0) {
            _currentScore = 0;
        }

        // The result is true each time the score reaches the goal, including when it was already
        // full. Example: at 490 of 500, adding 20 clamps to 500 and returns true.
        if (_currentScore >= _currentScoreToReach) {
            _currentScore = _currentScoreToReach;
            scoreSliderIsFull = true;
        }

        UpdateScore(_currentScore, _currentScoreToReach);
        ScoreTextElement.text = _currentScore + "/" + _currentScoreToReach;

        return scoreSliderIsFull;
    }

    #endregion
}
