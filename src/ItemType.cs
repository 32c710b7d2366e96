/*
 * Serializable enum of every item kind, valued 0 to 51 in declaration order, with blank lines
 * grouping some members.
 */
using System;

[Serializable]
public enum ItemType
{
	// INVALID will be zero on purpose
	INVALID,	// 0
	/// <summary>
	/// Values are implicit, each one more than the previous, so the trailing number comments stay
	/// true only while the order is kept.
	/// </summary>
	Energia,	// 1
	Terra,		// 2
	Agua,		// 3
	Pedra,		// 4
	Grama,		// 5
	Madeira,	// 6
	Planta,		// 7
	Foice,		// 8
	Argila,		// 9 
	Cadeira,    // 10
    Mesa,       // 11
    MesaComTampoDeVidro,       // 12
    Roda,       // 13
    Areia,      // 14
    Fogo,       // 15
    Lava,       // 16
    Pote,       // 17
    Semente,    // 18
    Trigo,      // 19
    Pao,        // 20
    Tocha,      // 21
    Vidro,      // 22
    Copo,       // 23
    Bomba,      // 24
    Gasolina,   // 25
    Metal,      // 26
    Bateria,    // 27
    Diamante,   // 28
    Grafite,    // 29
    Lapis,      // 30
    Motor,      // 31
    Tear,       // 32
    Algodao,    // 33
    Radiacao,   // 34
    Fios,       // 35
    Tecido,     // 36

    /// <summary>
    /// Inserting a member here or anywhere above shifts every later value, which changes the item
    /// read back from any stored number.
    /// </summary>
    Carrinho,   // 37
    Bicicleta,  // 38
    Carro,      // 39
    Moto,       // 40
    Balao,      // 41
    Aviao,      // 42
    Espacionave,// 43

    Pizza,      // 44
    Tijolo,     // 45
    Ceramica,   // 46
    Acucar,     // 47
    AlgodaoDoce,// 48

    Vara_de_Pesca,                      // 49
    Peixe,                              // 50

    /// <summary>
    /// New members go after Asteroid so that existing values keep their numbers.
    /// </summary>
    Asteroid,   // 51
}
