/*
 * Checks that MigrationHelper turns a string into a read-only SecureString and reads it back
 * unchanged, accents included. Empty or null input in either direction gives null instead of an
 * empty value.
 */
using System;
using System.Reflection;
using System.Security;
using Xunit;

namespace DSMigrationBase.Tests
{
	public class MigrationHelperTests
	{
		[Fact]
		public void LesChainesProtegeesFontLAllerRetour()
		{
			SecureString secure = MigrationHelper.GetSecureStringFromString("Mot dé passe");
			Assert.True(secure.IsReadOnly());
			Assert.Equal("Mot dé passe", MigrationHelper.GetStringFromSecureString(secure));
			Assert.Null(MigrationHelper.GetSecureStringFromString(""));
			Assert.Null(MigrationHelper.GetSecureStringFromString(null));
			Assert.Null(MigrationHelper.GetStringFromSecureString(new SecureString()));
			Assert.Null(MigrationHelper.GetStringFromSecureString(null));
		}
	}
}
