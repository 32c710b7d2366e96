// dano enviado com ApplyDamage: o tipo e a quantidade
[System.Serializable]
public class Damage {

	public DamageType m_type;
	public float m_amount;

	public Damage (DamageType type, float amount) {
		m_type = type;
		m_amount = amount;
	}
}
