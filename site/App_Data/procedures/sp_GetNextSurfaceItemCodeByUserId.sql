-- The user's active item-code row and the next code after the last one used; no row = no code left.
SELECT recId, userId, lastUsed, lastUsed + 1 AS nextCode, status
FROM pal_SurfaceItemCode
WHERE userId = @userId AND status = 'Active'
ORDER BY recId
LIMIT 1;
