using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Компонент, отвечающий за контроль над миссией
/// </summary>
public class Mission : MonoBehaviour {

    [Header("MISSION TYPE")]
    /// <summary>
    /// Ограничения на миссию
    /// </summary>
    public MissionType constraints;

    /// <summary>
    /// Максимальное количество времени на выполнения миссии
    /// </summary>
    public float timerAmount;

    /// <summary>
    /// Максимальное количество оружия на выполнение миссии
    /// </summary>
    public int weaponAmount;



    /// <summary>
    /// Туториал
    /// </summary>
    public bool tutorial;




    /// <summary>
    /// Награда за миссию
    /// </summary>
    [SerializeField]
    private int reward;

    /// <summary>
    /// Награда за выполнение миссии
    /// </summary>
    public int Reward { get; private set; }

    [Header("START POSITIONS")]
    /// <summary>
    /// Начальная позиция игрока
    /// </summary>
    public Transform positionStartPlayer;
    /// <summary>
    /// Начальная позиция бота
    /// </summary>
    public Transform positionStartBot;

    [Header("BOT INFO")]
    /// <summary>
    /// Инормация о боте
    /// </summary>
    public BotInfo bot;


    [Space(20)]
    [Header("SUBMISSION")]
    /// <summary>
    /// Все подцели, которые должны быть выполнены для успешного прохождения миссии
    /// </summary>
    public SubMission[] submissions;



    /// <summary>
    /// Подцели, которые ещё не выполнены
    /// </summary>
    public List<SubMission> activeSubmissions = new List<SubMission>();

    /// <summary>
    /// Действие, произошедшее при завершении выполнения миссии
    /// </summary>
    public Action<Mission> completed;
    /// <summary>
    /// Действие, произошедшее при проваливании миссии
    /// </summary>
    public Action<Mission> failed;

    /// <summary>
    /// Активен или нет
    /// </summary>
    private bool active;

    /// <summary>
    /// Активировать данную миссию
    /// </summary>
    public void Activate() {
        // Every submission starts active; the mission completes only when all of them report
        // completed.
        active = true;
        for(int i = 0; i < submissions.Length; i++) {
            submissions[i].Activate();
            activeSubmissions.Add(submissions[i]);
            AddSubmissionListener(submissions[i]);
        }

        foreach (MissionType val in Enum.GetValues(typeof(MissionType))) {
            // constraints is a flag set; each flag it contains adds its own listener.
            if ((val & constraints) == val) {
                switch (val) {
                    case MissionType.Timer:
                        Messenger.AddListener("TIME_IS_UP", OnTimeIsUp);
                        break;
                    case MissionType.LimitWeapons:
                        Messenger.AddListener("WEAPON_IS_UP", OnWeaponIsUp);
                        break;
                }
            }
        }
        Messenger.AddListener("PLAYER_DIED", OnPlayerDied);
    }

    /// <summary>
    /// Деактивировать миссию
    /// </summary>
    public void Deactivate() {
        // This guard makes a second call harmless, for example Failed after Completed has already
        // deactivated.
        if (!active) {
            return;
        }
        active = false;

        foreach (MissionType val in Enum.GetValues(typeof(MissionType))) {
            if ((val & constraints) == val) {
                switch (val) {
                    case MissionType.Timer:
                        Messenger.RemoveListener("TIME_IS_UP", OnTimeIsUp);
                        break;
                    case MissionType.LimitWeapons:
                        Messenger.RemoveListener("WEAPON_IS_UP", OnWeaponIsUp);
                        break;
                }
            }
        }

        // Listeners are removed before Deactivate, so a submission reacting to it cannot call back
        // into this mission.
        for(int i = activeSubmissions.Count-1; i >= 0; i--) {
            RemoveSubmissionListener(activeSubmissions[i]);
            activeSubmissions[i].Deactivate();
        }
        Messenger.RemoveListener("PLAYER_DIED", OnPlayerDied);
        activeSubmissions.Clear();
    }

    /// <summary>
    /// Метод, который вызывается при завершении выполнения определённой подмиссии
    /// </summary>
    /// <param name="submission">Завершённая подмиссия</param>
    private void OnSubMissionCompleted(SubMission submission) {
        // Unsubscribed before removal, so a repeated event from this submission is ignored.
        RemoveSubmissionListener(submission);
        activeSubmissions.Remove(submission);
        CheckProgress();
    }

    /// <summary>
    /// Метод, который вызывается при проваливании определённой подмиссии
    /// </summary>
    /// <param name="submission">Проваленная подмиссия</param>
    private void OnSubMissionFailed(SubMission submission) {
        RemoveSubmissionListener(submission);
        activeSubmissions.Remove(submission);
        // One failed submission fails the whole mission.
        Failed();
    }

    /// <summary>
    /// Завершение работы мисиии
    /// </summary>
    private void Completed() {
        // Reward is set before Deactivate and the callbacks, so completed handlers can read it; it
        // stays 0 on failure.
        SetReward();
        Deactivate();

        if (completed != null) {
            completed(this);
        }
    }

    /// <summary>
    /// Окончательное проваливание миссии
    /// </summary>
    private void Failed() {
        // Deactivate runs first, so failed handlers see an inactive mission with no listeners.
        Deactivate();
        if (failed != null) {
            failed(this);
        }
    }

    /// <summary>
    /// Проверка на состояние завершения
    /// </summary>
    private void CheckProgress() {
        // With an empty submissions array this is never reached, because it runs only after a
        // submission event.
        if (activeSubmissions.Count == 0) {
            Completed();
        }
    }

    /// <summary>
    /// Установка награды
    /// </summary>
    private void SetReward() {
        Reward = reward;
    }

    /// <summary>
    /// Добавление обработчиков на подмиссию
    /// </summary>
    /// <param name="submission">Подмиссия</param>
    private void AddSubmissionListener(SubMission submission) {
        submission.completed += OnSubMissionCompleted;
        submission.failed += OnSubMissionFailed;
    }

    /// <summary>
    /// Удаление обработчиков на подмиссию
    /// </summary>
    /// <param name="submission">Подмиссия</param>
    private void RemoveSubmissionListener(SubMission submission) {
        submission.completed -= OnSubMissionCompleted;
        submission.failed -= OnSubMissionFailed;
        
    }

    /// <summary>
    /// Метод, обрабатывающий окончание времени на выполнение миссии
    /// </summary>
    private void OnTimeIsUp() {
        Failed();
    }

    /// <summary>
    /// Метод, обрабатывающий окончание оружия на выполнение миссии
    /// </summary>
    private void OnWeaponIsUp() {
        Failed();
    }

    /// <summary>
    /// Метод, обрабатывающий смерть игрока
    /// </summary>
    private void OnPlayerDied() {
        Failed();
    }
}
