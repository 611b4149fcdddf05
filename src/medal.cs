// Medal numbers as the menus use them: 0 none, then bronze, silver and gold (medalTextures[m - 1]).
public enum medal { nomedal, bronze, silver, gold }
