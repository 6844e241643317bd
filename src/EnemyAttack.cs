using UnityEngine;

/// <summary>
/// On the wolf's AttackPoint and the enemy's Sword. Each touch of the player takes a share of the
/// player's health; at none left the game is over.
/// </summary>
public class EnemyAttack : MonoBehaviour
{
    public float damage = 0.2f;
    bool gameOver;

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player" && !gameOver)
        {
            GameManager.instance.PlayerFill.fillAmount -= damage;
            if (GameManager.instance.PlayerFill.fillAmount <= 0)
            {
                gameOver = true;
                GameManager.instance.GameOver();
            }
        }
    }
}
