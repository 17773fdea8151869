using System.Collections.Generic;

namespace RalmeNex.Polynomials
{
	/// <summary>
	/// Sum of terms scaled by the product of all multipliers, both taken at the same time t.
	/// </summary>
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

		/// <summary>
		/// Returns (m1*m2*...)*(a1+a2+...); with no multipliers the scale is 1, and with no terms
		/// the result is 0. For example, multipliers 2 and 3 with terms 1 and 4 give 6*5 = 30.
		/// </summary>
		public float ValueAt(long t)
		{
			float num=1f;
			foreach(IFunc current in this.Multipliers)
			{
				num*=current.ValueAt(t);
			}
			float num2=0f;
			foreach(IFunc current2 in this.Monomials)
			{
				num2+=current2.ValueAt(t)*num;
			}
			return num2;
		}

		/// <summary>
		/// Earliest refresh time over all parts; long.MaxValue when there are no parts.
		/// </summary>
		public long RefreshTime(long t)
		{
			long num=9223372036854775807L;
			foreach(IFunc current in this.Multipliers)
			{
				long num2=current.RefreshTime(t);
				bool flag=num2<num;
				if(flag)
				{
					num=num2;
				}
			}
			foreach(IFunc current2 in this.Monomials)
			{
				long num3=current2.RefreshTime(t);
				bool flag2=num3<num;
				if(flag2)
				{
					num=num3;
				}
			}
			return num;
		}
	}
}
