/*
 * A filled button for one booster type. It shows how many boosters the player owns and turns green
 * and full when any exist. While a booster is running, it shows the elapsed fraction of its
 * duration as a red fill. A click is handled only when the button is full, and it asks GameData to
 * activate a booster and then refreshes the display.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class InputButtonBooster : InputButtonFilled {

    public BoosterType type;
    public Text numberLabel;

    BoosterDTO m_activeBoost;

    public bool isActive {
        get {
            return m_activeBoost != null;
        }
    }

    int availableBoosts;
    float boosterDurationTime;

    void Start() {    
        boosterDurationTime = Enums.ToDurationTime(type);
        SetBoosters();
    }

	void SetBoosters() {
        
        BoosterDTO[] boosters = GameData.GetBoosters(type);
        availableBoosts = 0;
        // availableBoosts ends equal to boosters.Length. Any booster that has a date becomes
        // m_activeBoost, with the last one winning, even if it has expired. Update then clears it
        // on the first frame where cycles reaches 1.
        for (int i = 0; i < boosters.Length; i++) {
            availableBoosts++;
            if (boosters[i].date != null) {
                m_activeBoost = boosters[i];
            }
        }

        numberLabel.text = boosters.Length.ToString();

        BoosterDTO dto = GameData.GetActiveBooster(type);

        if (boosters.Length > 0) {
            Image.color = Color.green;
        }

        float fillPercent = (boosters.Length > 0) ? 1f : 0f;

        SetFillPercent(fillPercent, 0, true);

        // GameData's active booster replaces the one above if its time has not yet run out.
        if (dto != null && dto.date != null && !dto.date.IsExceeded(boosterDurationTime)) {
            m_activeBoost = dto;
        }
       


	}

    void Update() {

        if (m_activeBoost == null || m_activeBoost.date == null) return;

        // For example, with a 30 s duration and 12 s elapsed, cycles = 0.4, which gives a 40% red
        // fill.
        float cycles = m_activeBoost.date.Cycles(boosterDurationTime);
        if (cycles >= 1) {                       
            m_activeBoost = null;
            SetFillPercent(1f, 0, true);
            Image.color = Color.green;
        }
        else {
            SetFillPercent(cycles, 0, true);
            Image.color = Color.red;
        }

    }

	public override void OnPointerClick (PointerEventData eventData) {
        // active is true only at full fill, so clicks during a countdown are ignored.
        if (active) {
            if (GameData.ActivateBooster(type)) {
                m_activeBoost = GameData.GetActiveBooster(type);
                SetBoosters();
            }



            // Calls InputButtonFilled's handler, which checks active again after SetBoosters has
            // reset the fill.
            base.OnPointerClick(eventData);
        }
	}
}
