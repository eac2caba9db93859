/*
 * Runs the same reflection checks on two copies of DllAccessorHelper: the type the tests compile
 * against, and the one loaded by path from DSMigrationHelper.dll in the test output folder. Each
 * theory gets a Type from Copies and calls the helper's static methods through _appel, by name and
 * exact parameter types, so both copies must expose the same signatures. Cible is the target
 * object. Members that are found return their values, and absent ones give null instead of
 * throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Xunit;

namespace DSMigrationBase.Tests
{
	/// <summary>
	/// Les deux copies de DllAccessorHelper (celle de l'exe et celle de DSMigrationHelper.dll).
	/// </summary>
	public class DllAccessorHelperTests
	{
		/// <summary>
		/// Ecrit has an int overload and a string overload, so the tests can see which one the
		/// helper picks from the runtime type of the argument.
		/// </summary>
		public class Cible
		{
			public string Champ = "valeur";
			public int Propriete { get { return 3; } }
			public string Ecrit(int valeur) { return "int " + valeur; }
			public string Ecrit(string valeur) { return "string " + valeur; }
			public enum Sorte { A, B }
		}

		public static IEnumerable<object[]> Copies()
		{
			yield return new object[] { typeof(DllAccessorHelper) };
			// LoadFrom loads the assembly by path, and the type is then found by its full name
			// inside that assembly.
			yield return new object[] { Assembly.LoadFrom(Path.Combine(Outils.Bin, "DSMigrationHelper.dll")).GetType("DSMigrationBase.DllAccessorHelper") };
		}

		private static object _appel(Type helper, string methode, Type[] types, params object[] arguments)
		{
			// The exact parameter types select one overload of the helper method, and the null
			// target works because the helper methods are static.
			return helper.GetMethod(methode, types).Invoke(null, arguments);
		}

		[Theory, MemberData(nameof(Copies))]
		public void LaPremiereSurchargeQuiPrendLesArgumentsEstAppelee(Type helper)
		{
			Type[] types = { typeof(string), typeof(object), typeof(object[]) };
			Assert.Equal("string a", _appel(helper, "InvokeMethod", types, "Ecrit", new Cible(), new object[] { "a" }));
			Assert.Equal("int 2", _appel(helper, "InvokeMethod", types, "Ecrit", new Cible(), new object[] { 2 }));
			// A double matches neither Ecrit overload, and the helper returns null instead of
			// converting it to int.
			Assert.Null(_appel(helper, "InvokeMethod", types, "Ecrit", new Cible(), new object[] { 2.5 }));
		}

		[Theory, MemberData(nameof(Copies))]
		public void UnMembreAbsentDonneNull(Type helper)
		{
			Cible cible = new Cible();
			Assert.Null(_appel(helper, "InvokeMethod", new[] { typeof(string), typeof(object), typeof(object[]) }, "Absente", cible, new object[0]));
			Assert.Null(_appel(helper, "GetProperty", new[] { typeof(string), typeof(object) }, "Absente", cible));
			Assert.Null(_appel(helper, "GetField", new[] { typeof(string), typeof(object) }, "Absent", cible));
			// "Z" is not a member of Sorte, so GetEnum gives null.
			Assert.Null(_appel(helper, "GetEnum", new[] { typeof(Type), typeof(string) }, typeof(Cible.Sorte), "Z"));
			Assert.Null(_appel(helper, "GetSousType", new[] { typeof(string), typeof(Type) }, "Absent", typeof(Cible)));
		}

		[Theory, MemberData(nameof(Copies))]
		public void LesMembresSontTrouvesParLeurNom(Type helper)
		{
			Cible cible = new Cible();
			Assert.Equal(3, _appel(helper, "GetProperty", new[] { typeof(string), typeof(object) }, "Propriete", cible));
			Assert.Equal("valeur", _appel(helper, "GetField", new[] { typeof(string), typeof(object) }, "Champ", cible));
			Assert.Equal(Cible.Sorte.B, _appel(helper, "GetEnum", new[] { typeof(Type), typeof(string) }, typeof(Cible.Sorte), "B"));
			Assert.Equal(typeof(Cible.Sorte), _appel(helper, "GetSousType", new[] { typeof(string), typeof(Type) }, "Sorte", typeof(Cible)));
			// GetType loads by assembly path and full type name, and the result must be the very
			// Type already loaded here.
			Assert.Equal(typeof(Cible), _appel(helper, "GetType", new[] { typeof(AppDomain), typeof(string), typeof(string) }, AppDomain.CurrentDomain, typeof(Cible).Assembly.Location, typeof(Cible).FullName));
			Assert.IsType<Cible>(_appel(helper, "CreateInstance", new[] { typeof(Type), typeof(object[]) }, typeof(Cible), new object[0]));
		}
	}
}
