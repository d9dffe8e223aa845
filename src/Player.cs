/*
 * Runs a round. Start shows the instructions and spawns 1000 moths that hold a reference back to
 * this player. StartGame starts a 100-second countdown. FixedUpdate counts the time down,
 * refreshes the labels and moves the player from the arrow or WASD keys until EndGame shows the
 * final score. PlayAgain reloads the scene, so Start runs again and resets all state.
 */
using UnityEngine;
using UnityEngine.UI;

public class Player : MonoBehaviour
{
    public GameObject mothPrefab;
    public Rigidbody rigidBody;
    public Text scoreText;
    public Text timeText;
    public GameObject instructionsPanel;
    public GameObject endPanel;
    public Text finalScoreText;

    /// <summary>
    /// Moth increments this directly when a moth reaches the centre.
    /// </summary>
    [HideInInspector]
    public int score;

    private bool gameStarted = false;
    private float time;

    private void Start()
    {
        instructionsPanel.SetActive(true);
        endPanel.SetActive(false);

        scoreText.gameObject.SetActive(false);
        timeText.gameObject.SetActive(false);

        for (int i = 0; i < 1000; i++)
        {
            Moth moth = Instantiate(mothPrefab).GetComponent<Moth>();
            moth.player = this;

            float x = Random.value - 0.5f;
            float z = 0;
            // Draws again while z is within ±0.1, so after scaling by 60 no moth spawns with |z|
            // under 6. That also keeps every spawn outside the 1.3-unit centre radius.
            do
            {
                z = Random.value - 0.5f;
            } while (z > -0.1 && z < 0.1);
            // x spans about ±30, which puts moths in a 60-by-60 square at height 0.5.
            moth.transform.position = new Vector3(x * 60, 0.5f, z * 60);
        }
    }

    public void StartGame()
    {
        instructionsPanel.SetActive(false);

        gameStarted = true;

        // CeilToInt shows 99.98 seconds as 100, so the label counts down in whole seconds.
        time = 100;
        score = 0;
        scoreText.text = "Moths saved: " + score.ToString() + "/1000";
        timeText.text = "Time left: " + Mathf.CeilToInt(time).ToString() + " seconds";

        scoreText.gameObject.SetActive(true);
        timeText.gameObject.SetActive(true);
    }

    private void EndGame()
    {
        gameStarted = false;
        endPanel.SetActive(true);

        scoreText.gameObject.SetActive(false);
        timeText.gameObject.SetActive(false);

        instructionsPanel.SetActive(false);

        finalScoreText.text = "You saved " + score.ToString()+"/1000 moths";
    }

    public void PlayAgain()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }
    public void ExitGame()
    {
        Application.Quit();
    }

    private void FixedUpdate()
    {
        if (gameStarted)
        {
            // Subtracts one physics step per call, so with a 0.02 s step a round lasts 5000 steps.
            time -= Time.fixedDeltaTime;
            scoreText.text = "Moths saved: " + score.ToString() + "/1000";
            timeText.text = "Time left: " + Mathf.CeilToInt(time).ToString() + " seconds";

            // EndGame clears gameStarted, but the movement code below still runs once more during
            // this step.
            if(time <= 0)
            {
                EndGame();
            }
        


            Vector3 direction = new Vector3();

            // Later checks overwrite earlier ones, so holding Up and Down gives -1 and Left and
            // Right gives 1. Diagonals are not normalized, so they push with about 1.41 times the
            // force until the cap applies.
            if (Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.W))
            {
                direction.z = 1;
            }
            if (Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.S))
            {
                direction.z = -1;
            }
            if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A))
            {
                direction.x = -1;
            }
            if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D))
            {
                direction.x = 1;
            }

            if (direction.magnitude != 0)
            {
                rigidBody.AddForce(direction * Time.fixedDeltaTime * 500);
            }

            // Caps the player at 6, faster than a moth's cap of 4.
            if (rigidBody.velocity.magnitude > 6)
            {
                rigidBody.velocity = rigidBody.velocity.normalized * 6;
            }
        }
    }
}
