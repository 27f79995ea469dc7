using System;
using System.Linq;
using JALLELIX.Api;
using MsgPack;
using Xunit;
using Res = JALLELIX.Api.Response;

public class ObjectPackerTests
{
	static Res.UserDeckList Decks()
	{
		return new Res.UserDeckList
		{
			decks = Enumerable.Range(1, 2).Select(no => new Res.UserDeck
			{
				deck_no = no,
				user_deck_members = Enumerable.Range(1, 3).Select(i => new UserDeckMember { user_deck_id = no, user_card_id = 100 * no + i, deck_order = i }).ToArray(),
			}).ToArray(),
		};
	}

	[Fact]
	public void ResponseWithNestedListsComesBackByFieldName()
	{
		Res.UserDeckList back = (Res.UserDeckList)new ObjectPacker().Unpack(typeof(Res.UserDeckList), new ObjectPacker().Pack(Decks()));
		Assert.Equal(new[] { 1, 2 }, back.decks.Select(d => d.deck_no));
		Assert.Equal(new[] { 201, 202, 203 }, back.decks[1].user_deck_members.Select(m => m.user_card_id));
		Assert.Equal(3, back.decks[1].user_deck_members[2].deck_order);

		Res.UserData user = new Res.UserData { nickname = "Tester", support_id = null, user_point = new Res.UserPoint() };
		Res.UserData userBack = (Res.UserData)new ObjectPacker().Unpack(typeof(Res.UserData), new ObjectPacker().Pack(user));
		Assert.Equal("Tester", userBack.nickname);
		Assert.Null(userBack.support_id);
		Assert.NotNull(userBack.user_point);
		// A field never set comes back null, not as an empty object.
		Assert.Null(userBack.user_stamina);
	}

	[Fact]
	public void TruncatedBodyThrows()
	{
		byte[] body = new ObjectPacker().Pack(Decks());
		// Dropping the last 3 bytes cuts off the last member; any exception type is accepted.
		Assert.ThrowsAny<Exception>(() => new ObjectPacker().Unpack(typeof(Res.UserDeckList), body.Take(body.Length - 3).ToArray()));
	}
}
