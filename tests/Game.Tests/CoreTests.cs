/*
 * Checks that each TSingleton type keeps one instance of its own, that an extra component of that
 * type removes itself, and that the stage tables map a stage number to a file name and back.
 */
using UnityEngine;
using Xunit;

public class CoreTests : GameTest
{
	class SingletonA : TSingleton<SingletonA> { }
	class SingletonB : TSingleton<SingletonB> { }

	[Fact]
	public void EachSingletonTypeHasItsOwnInstanceAndASecondDestroysItself()
	{
		SingletonA a = SingletonA.singleton;
		Assert.NotNull(a);
		Assert.Same(a, SingletonA.singleton);
		Assert.NotSame((object)a, SingletonB.singleton);

		GameObject goSecond = new GameObject("second");
		goSecond.AddComponent<SingletonA>();
		// The extra SingletonA is gone only after a frame has run.
		Host.Step();
		Assert.True(goSecond == null);
		Assert.Same(a, SingletonA.singleton);
	}

	[Fact]
	public void StageTablesAgree()
	{
		string strFirst = StagesNames.GetStageFileName(11);
		Assert.Equal(11, StagesNames.GetStageNr(strFirst));
		Assert.True(StagesNames.IsStageExist(11));
	}
}
