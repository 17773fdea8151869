/*
 * Provides a Polynomial and a settable Action property for update notifications.
 */
using System;

namespace RalmeNex.Polynomials
{
	public interface IPolynomial
	{
		Action onPolynomialUpdated { get; set; }
		Polynomial GetPolynomial();
	}
}
