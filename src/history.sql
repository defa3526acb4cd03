CREATE TABLE Contact(Sid TEXT PRIMARY KEY, Name TEXT);
CREATE TABLE History(Id INTEGER PRIMARY KEY, SenderSid TEXT, SenderName TEXT, Content TEXT, ReceiverSid TEXT, ReceiverName TEXT, MessageTime TEXT);
