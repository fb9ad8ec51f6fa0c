/*
 * Keeps the player's gold and income. Start sets the first payment one interval ahead. Each Update
 * pays at most one income once that time has passed, then copies the gold into the label if one is
 * set. DecreaseGold and IncreaseIncome change the values by the amount given.
 */
using UnityEngine;
using TMPro;

namespace UnityRoyale
{
    /// <summary>
    /// The player's gold, raised by the income every incomeInterval seconds.
    /// </summary>
    public class PlayerManager : MonoBehaviour
    {
        public int CurrentGold = 0;
        public int income = 0;
        public float incomeInterval = 5f;
        public TextMeshProUGUI goldText;
        private float nextIncomeTime;

        void Start()
        {
            nextIncomeTime = Time.time + incomeInterval;
        }

        void Update()
        {
            if (Time.time >= nextIncomeTime)
            {
                CurrentGold += income;
                // Adding to the scheduled time, not to the present, keeps a fixed beat. When one
                // frame spans several intervals, the rest are paid one per later frame.
                nextIncomeTime += incomeInterval;
            }
            if (goldText != null)
                goldText.text = CurrentGold.ToString();
        }

        public void DecreaseGold(int amount)
        {
            CurrentGold -= amount;
        }

        public void IncreaseIncome(int amount)
        {
            income += amount;
        }
    }
}
