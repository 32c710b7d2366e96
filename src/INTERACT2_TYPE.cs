/*
 * Serializable enum of second interaction categories, where NONE is 0 and so is the default value.
 */
using System;

[Serializable]
public enum INTERACT2_TYPE
{
	NONE,
	AVIAO,
	BALAO,
	BICICLETA,
	CARRO,
	CARRINHO,
	MOTO,
	FISHING,
	NAVE
}
