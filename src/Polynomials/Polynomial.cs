/*
 * Combines IFunc parts into one function of a long t. ValueAt sums the monomials and scales the
 * sum by the product of the multipliers, and RefreshTime reports the earliest refresh time any
 * part returns. Info is an opaque tag from the constructor that neither calculation uses.
 */
using System.Collections.Generic;

namespace RalmeNex.Polynomials
{
	public class Polynomial : IFunc
	{
		public object Info
		{
			get;
			private set;
		}

		public List<IFunc> Monomials
		{
			get;
			private set;
		}

		public List<IFunc> Multipliers
		{
			get;
		}

		public Polynomial(object info)
		{
			this.Monomials=new List<IFunc>();
			this.Multipliers=new List<IFunc>();
			this.Info=info;
		}

		public void Add(IFunc monomial)
		{
			this.Monomials.Add(monomial);
		}

		public void Multiply(IFunc multiplier)
		{
			this.Multipliers.Add(multiplier);
		}

		public float ValueAt(long t)
		{
			// With no multipliers the scale stays 1, and with no monomials the result is 0.
			// Multipliers 2 and 0.5 with monomials 3 and 4 give 7.
			float scale=1f;
			foreach(IFunc multiplier in this.Multipliers)
			{
				scale*=multiplier.ValueAt(t);
			}
			float sum=0f;
			foreach(IFunc monomial in this.Monomials)
			{
				sum+=monomial.ValueAt(t)*scale;
			}
			return sum;
		}

		public long RefreshTime(long t)
		{
			// With no parts at all, long.MaxValue is returned.
			long earliest=long.MaxValue;
			foreach(IFunc multiplier in this.Multipliers)
			{
				long refreshTime=multiplier.RefreshTime(t);
				if(refreshTime<earliest)
				{
					earliest=refreshTime;
				}
			}
			foreach(IFunc monomial in this.Monomials)
			{
				long refreshTime=monomial.RefreshTime(t);
				if(refreshTime<earliest)
				{
					earliest=refreshTime;
				}
			}
			return earliest;
		}
	}
}
