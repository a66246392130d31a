using UnityEngine;

/// <summary>
/// Компонент, отвечающий за контроль над определённым числом жизней
/// </summary>
public class HealthController : MonoBehaviour, ICanTakeDamage {

    /// <summary>
    /// Число текущего здоровья
    /// </summary>
    private int _currentHealth;
    /// <summary>
    /// Максимально возможное кол-во жизней
    /// </summary>
    private int _maxHealth;
    /// <summary>
    /// Игнорировать или нет смерть объекта
    /// </summary>
    private bool _ignoreDeath;

    /// <summary>
    /// Визуализировать или нет изменений здоровья
    /// </summary>
    public bool vizualizeChanging;
    /// <summary>
    /// Префаб визуализации изменений здоровья
    /// </summary>
    public GameObject popUpPrefab;

    /// <summary>
    /// Возможна или нет смена жизни на этом HealthController'е
    /// </summary>
    public bool IgnoreDeath {
        get { return _ignoreDeath; }
        // Setting this runs the death check again, so turning it off at zero health kills at once.
        set {  _ignoreDeath = value; Die(); }
    }
    /// <summary>
    /// Мертв ли объект
    /// </summary>
    public bool IsDead { get; private set; }

    /// <summary>
    /// Текущее здоровье, если установить значение ниже 0, то оно установится 0
    /// </summary>
    public int CurrentHealth {
        get { return _currentHealth; }
        // This setter neither broadcasts HEALTH_CHANGED nor checks for death.
        set {
            if (value < 0) {
                _currentHealth = 0;
            } else {
                _currentHealth = value;
            }; }
    }

    /// <summary>
    /// Максимальное число здоровья, если установить значение ниже 0, то оно установится 0
    /// </summary>
    public int MaxHealth {
        get { return _maxHealth; }
        set {
            if (value < 0) {
                _maxHealth = 0;
            } else {
                _maxHealth = value;
            };
        }
    }

    /// <summary>
    /// Наносит урон
    /// </summary>
    /// <param name="amount">Число урона</param>
    /// <param name="damagePoint">Точка, куда нанёсся урон</param>
    public void TakeDamage(int amount, Vector3 damagePoint) {
        AddHealth(-amount, damagePoint);
    }

    /// <summary>
    /// Увеличиваем или уменьшаем число жизней
    /// </summary>
    /// <param name="amount">Число добавления/уменьшения жизней</param>
    /// <param name="vizualizePoint">Точка визуализации</param>
    private void AddHealth(int amount, Vector3 vizualizePoint) {
        // Dead objects ignore both damage and healing.
        if (IsDead) {
            return;
        }
        int lastvalue = _currentHealth;
        _currentHealth += amount;

        // Only floors the value at zero; there is no upper clamp to MaxHealth.
        _currentHealth = Mathf.Clamp(_currentHealth, 0, _currentHealth);
        // lastvalue now holds the loss: 10 to 7 gives 3, and healing from 7 to 10 gives -3.
        lastvalue -= _currentHealth;

        if (vizualizeChanging) {
            VizualizeChanging(lastvalue, vizualizePoint);
        }

        Messenger<HealthController>.Broadcast("HEALTH_CHANGED", this);
        // The death check runs after the broadcast, so HEALTH_CHANGED listeners on a killing hit
        // still see IsDead false.
        Die();
    }

    /// <summary>
    /// Метод, проверяющий, мертв ли объект
    /// </summary>
    private void Die() {
        if (_currentHealth<=0 && !_ignoreDeath && !IsDead) {
            IsDead = true;
            Messenger<HealthController>.Broadcast("DIED", this);
        }
    }

    /// <summary>
    /// Метод синхронного отображения анимации изменения
    /// </summary>
    /// <param name="delta">Кол-во изменения жизни</param>
    /// <param name="vizualizePoint">Точка создания визуализации</param>
    private void VizualizeChanging(int delta, Vector3 vizualizePoint) {
        // The popup appears offset by -5 on x and 10 on y from the hit point, and by -1 on z.
        GameObject go = PrefabPoolingSystem2D.Spawn(popUpPrefab, vizualizePoint + new Vector3(-5, 10, -1), Quaternion.identity);
        
        string text = null;
        // A positive delta is a loss and is shown with a minus; a negative delta is a gain.
        if (delta > 0) {
            text = string.Format("-{0}", delta);
        } else if (delta < 0) {
            text = string.Format("+{0}", -delta);
        } else {
            text = delta.ToString();
        }
        go.GetComponent<TextMesh>().text = text;
    }

}
