// decide quanto de vida um dano tira; por padrao, a quantidade do dano
[System.Serializable]
public class DamageReciever {

	public virtual float RecieveDamage (Damage damage) {
		return damage.m_amount;
	}
}
